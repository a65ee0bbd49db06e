/*
 * Carries a report request and its result. A caller fills ProcessParameters with name/value pairs,
 * and an IReportProcess reads them by name in ProcessData and returns its tables wrapped as
 * DataMembers. An IReport then holds those members along with the title, letterhead and
 * FieldDefinitions that ReportEngine turns into a document. ReportSource names where a report's
 * layout comes from, and the enums tag its kind, page format and field types.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// Immutable once built, because both setters are private, so a parameter can be shared between
    /// processes without being changed.
    /// </summary>
    public class ProcessParameter
    {
        public ProcessParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public class ProcessParameters : List<ProcessParameter>
    {
        /// <summary>
        /// The value of the parameter of that name, or null when there is none.
        /// </summary>
        internal object Value(string name)
        {
            // Find returns the first match, so with duplicate names the earliest one added wins.
            // Matching uses string ==, which is case-sensitive: "calculatexirr" does not find
            // "CalculateXIRR". A missing name gives null, which Convert.ToBoolean and
            // Convert.ToInt32 turn into false and 0 in the processes.
            ProcessParameter parameter = Find(p => p.Name == name);
            return parameter == null ? null : parameter.Value;
        }
    }

    /// <summary>
    /// One data set a report process returns.
    /// </summary>
    public class DataMember
    {
        public DataMember(DataSet dataSource)
        {
            DataSource = dataSource;
        }

        public DataSet DataSource { get; private set; }
    }

    /// <summary>
    /// The list is private and Add is internal, so code outside this assembly can only read
    /// members, while report processes here append them in order.
    /// </summary>
    public class DataMembers
    {
        private readonly List<DataMember> members = new List<DataMember>();

        public int Count
        {
            get { return members.Count; }
        }

        /// <summary>
        /// Returns the same element as the indexer. Both throw ArgumentOutOfRangeException for an
        /// index outside 0 to Count - 1.
        /// </summary>
        public DataMember Item(int index)
        {
            return members[index];
        }

        /// <summary>
        /// A default indexer is a property named Item, which would clash with the Item method
        /// above; renaming it Member lets the two exist together.
        /// </summary>
        [IndexerName("Member")]
        public DataMember this[int index]
        {
            get { return members[index]; }
        }

        internal void Add(DataMember member)
        {
            members.Add(member);
        }
    }

    public interface IReportProcess
    {
        /// <summary>
        /// The result may hold any number of members, and ReportEngine adds every table of each one
        /// to the document.
        /// </summary>
        DataMembers ProcessData(ProcessParameters parameters);
    }

    public enum ReportSourceType
    {
        CrystalReport,
        File,
        ERD,
        PreDefined
    }

    public enum ReportPageFormat
    {
        A4,
        Portrait,
        A4Portrait,
        Landscape
    }

    public enum ReportObjectType
    {
        Formula,
        Main,
        Report,
        ReportProperty,
        Field,
        CrystalReport
    }

    public enum ReportLetterHeadStyle
    {
        LeftAlign
    }
}

namespace Bralerio.Shared.Report.Crystal
{
    public interface IReport
    {
        string ReportTitle { get; set; }
        string ReportSubTitle { get; set; }
        string ReportName { get; set; }
        ReportPageFormat PageFormat { get; set; }
        IReportSource ReportSource { get; set; }
        ILetterHead LetterHead { get; set; }
        FieldDefinitions ReportFieldDefinitions { get; set; }
        DataMembers DataSource { get; set; }
    }

    public interface IReportSource
    {
        ReportSourceType SourceType { get; set; }
        string ReportName { get; set; }
    }

    public class ReportSource : IReportSource
    {
        public ReportSourceType SourceType { get; set; }
        public string ReportName { get; set; }
    }

    public enum ReportFieldType
    {
        NONE,
        SQLExpression,
        Formula,
        RuntimeField,
        FormulaField
    }

    /// <summary>
    /// A value the report shows, e.g. the formula field "?Date" = "From .. To ..".
    /// </summary>
    public class FieldDefinition
    {
        /// <summary>
        /// Value is an object, but ReportEngine shows it only when it is a non-empty string; other
        /// values are ignored when the document is built.
        /// </summary>
        public FieldDefinition(ReportObjectType objectType, string reportSection, ReportFieldType fieldType, string fieldName, object value)
        {
            ObjectType = objectType;
            ReportSection = reportSection;
            FieldType = fieldType;
            FieldName = fieldName;
            Value = value;
        }

        public ReportObjectType ObjectType { get; private set; }
        public string ReportSection { get; private set; }
        public ReportFieldType FieldType { get; private set; }
        public string FieldName { get; private set; }
        public object Value { get; private set; }
    }

    public class FieldDefinitions : List<FieldDefinition>
    {
    }

    public interface ILetterHead
    {
        string CompanyName { get; set; }
        string CompanySubHeading { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string AddressLine4 { get; set; }
        ReportLetterHeadStyle HeaderStyle { get; set; }
        DataSet DataSource { get; set; }
    }

    public class LetterHead : ILetterHead
    {
        public string CompanyName { get; set; }
        public string CompanySubHeading { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string AddressLine4 { get; set; }
        public ReportLetterHeadStyle HeaderStyle { get; set; }
        public DataSet DataSource { get; set; }
    }
}

namespace Bralerio.Shared.Report.Crystal.VMGold
{
    /// <summary>
    /// Only a property bag: nothing is defaulted, so an unset LetterHead, ReportFieldDefinitions or
    /// DataSource stays null, and ReportEngine skips it.
    /// </summary>
    public class Report : IReport
    {
        public string ReportTitle { get; set; }
        public string ReportSubTitle { get; set; }
        public string ReportName { get; set; }
        public ReportPageFormat PageFormat { get; set; }
        public IReportSource ReportSource { get; set; }
        public ILetterHead LetterHead { get; set; }
        public FieldDefinitions ReportFieldDefinitions { get; set; }
        public DataMembers DataSource { get; set; }
    }
}

namespace Bralerio.Shared.VMGold.MF
{
    /// <summary>
    /// The report settings of the MF reports; the reports take the defaults.
    /// </summary>
    public class ReportSettings
    {
    }
}
