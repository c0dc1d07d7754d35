// Stand-in for the SolroLin network client's entities (LinkedService.Mobile.ServiceEntities):
// the members the program reads and sets; the stand-in service keeps its data file in them.
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace LinkedService.Mobile.ServiceEntities
{
    public class Person
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Headline { get; set; }
        public string PictureUrl { get; set; }
        [XmlIgnore]
        public int Distance { get; set; }
        public string CurrentStatus { get; set; }
        public string Specialties { get; set; }
        public string Summary { get; set; }
        public string Associations { get; set; }
        public string Honors { get; set; }
        public Collection<Position> Positions { get; set; }
        public Collection<Education> Educations { get; set; }
        public Collection<MemberGroup> MemberGroups { get; set; }
        public Collection<Activity> Activities { get; set; }
        public Collection<Recommendation> ReceivedRecommendations { get; set; }
        public Collection<Recommendation> GivenRecommendations { get; set; }
        public Connections Connections { get; set; }
        public ApiStandardProfileRequest ApiStandardProfileRequest { get; set; }

        public string Name
        {
            get { return FirstName + " " + LastName; }
        }
    }

    public class People
    {
        public Collection<Person> Items { get; set; }
        public int Start { get; set; }
        public int Total { get; set; }
        public int NumberOfResults { get; set; }
    }

    public class Connections
    {
        public Collection<Person> Items { get; set; }
    }

    public class Network
    {
        public Updates Updates { get; set; }
    }

    public class Updates
    {
        public Collection<Update> Items { get; set; }
        public int Start { get; set; }
        public int Total { get; set; }
        public int NumberOfResults { get; set; }
    }

    public class Update
    {
        public string UpdateType { get; set; }
        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Timestamp { get; set; }
        public UpdateContent UpdateContent { get; set; }
    }

    public class UpdateContent
    {
        public Person Person { get; set; }
        public Job Job { get; set; }
    }

    public class Job
    {
        public Person Poster { get; set; }
        public Position Position { get; set; }
    }

    public class Position
    {
        public string Title { get; set; }
        public Company Company { get; set; }
        public Date StartDate { get; set; }
        public Date EndDate { get; set; }
        public bool IsCurrent { get; set; }
        public string Summary { get; set; }
    }

    public class Company
    {
        public string Name { get; set; }
    }

    public class Education
    {
        public string SchoolName { get; set; }
        public string FieldOfStudy { get; set; }
        public string Degree { get; set; }
        public string Notes { get; set; }
        public string Activities { get; set; }
        public Date StartDate { get; set; }
        public Date EndDate { get; set; }
        public bool IsCurrent { get; set; }
    }

    public class Date
    {
        /// <summary>0 when the month is not known.</summary>
        public int Month { get; set; }
        public int Year { get; set; }
    }

    public class MemberGroup
    {
        public string Name { get; set; }
    }

    public class Activity
    {
        public string Body { get; set; }
    }

    public class Recommendation
    {
        public Person Recommender { get; set; }
        public Person Recommendee { get; set; }
        public string Snippet { get; set; }
    }

    public class ApiStandardProfileRequest
    {
    }

    /// <summary>The network update type codes.</summary>
    public static class Constants
    {
        public const string Picture = "PICT";
        public const string ProfilePicture = "PICU";
        public const string Connection = "CONN";
        public const string NewConnection = "NCON";
        public const string StatusUpdate = "STAT";
        public const string ProfileUpdate = "PRFU";
        public const string GroupUpdate = "JGRP";
        public const string Profession = "PROF";
        public const string Application = "APPS";
        public const string ApplicationMe = "APPM";
        public const string Recommendation = "PREC";
        public const string JobPosting = "JOBP";
        public const string Question = "QSTN";
        public const string Answer = "ANSW";
    }

    public enum NetworkUpdateType
    {
        CONN
    }
}
