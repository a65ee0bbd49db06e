#!/usr/bin/env bash
# Starts the site on the sample data: MariaDB (if not running), the schema and sample data (when
# absent), the build, the mail stand-in, fastcgi-mono-server4 and nginx.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
mkdir -p run/tmp
if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql /run/mysqld
    (mysqld_safe > run/mysqld.log 2>&1 &)
    for i in $(seq 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
if ! mysql -e "USE mfclient" 2>/dev/null; then
    mysql < db/schema.sql
    mysql < db/sample.sql
fi
dotnet build src/Web.csproj -nologo -v q
[ -f run/nginx.pid ] && kill "$(cat run/nginx.pid)" 2>/dev/null && sleep 1 || true
pkill -f "fastcgi-mono-server4.exe /applications=/:$PWD/src/" || true
pkill -f "smtpd -n -c DebuggingServer 127.0.0.1:2525" || true
(python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 > run/mail.log 2>&1 &)
(cd src && fastcgi-mono-server4 /applications=/:"$PWD"/ /socket=tcp:127.0.0.1:9000 > ../run/fastcgi.log 2>&1 &)
nginx -p "$PWD/" -c ops/nginx.conf -e run/nginx-error.log
for i in $(seq 60); do
    curl -sf -o /dev/null http://localhost:8080/Login.aspx && break
    sleep 2
done
echo "Sign in at http://localhost:8080/Login.aspx"
