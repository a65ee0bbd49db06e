#!/usr/bin/env bash
# Builds the site, starts it with what the tests need (start.sh), then runs all tests.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
bash start.sh
dotnet test tests/Tests.csproj
