// Stand-in for the SolroLin network's server and its sign-in, which can't be had here: every
// answer is computed in-process from the network data file (network.xml beside this assembly,
// or the file that SOLROLIN_DATA names). Sign-in is a plain stand-in: the sign-in page is a
// local HTML file that states the verifier code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using LinkedService.Mobile.ServiceEntities;

namespace LinkedService.Mobile
{
    /// <summary>
    /// Until Security.VerifyRequestToken accepts the code from the sign-in page, each public call
    /// throws SolroLinNotAuthorizedException; after that, a failing call never throws but sets
    /// Succesfull and LastError and returns null, false or the default. Each call loads the data
    /// file anew, and only InvitePerson and UpdateStatus write it back whole.
    /// </summary>
    public class SolroLinService
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(NetworkData));
        private readonly OAuthDataRepository repository;

        public SolroLinService(OAuthDataRepository repository)
        {
            this.repository = repository;
            Security = new SolroLinSecurity(this);
        }

        public bool Succesfull { get; private set; }
        public Exception LastError { get; private set; }
        public SolroLinSecurity Security { get; private set; }

        public Person GetCurrentUser()
        {
            return Call(data => Short(data, data.MemberId));
        }

        public Person GetCurrentUserF()
        {
            return Call(data => Full(data, data.MemberId));
        }

        public Connections GetConnectionsForCurrentUser()
        {
            return Call(data => new Connections
            {
                Items = new Collection<Person>(Linked(data, data.MemberId).Select(id => Short(data, id))
                    .OrderBy(p => p.LastName).ThenBy(p => p.FirstName).ToList())
            });
        }

        public Person GetProfileByMemberIdF(string id)
        {
            return Call(data => Full(data, id));
        }

        public Person GetProfileByMemberIdM(string id)
        {
            return Call(data =>
            {
                Person member = Member(data, id);
                return new Person { Id = id, FirstName = member.FirstName, LastName = member.LastName, Distance = Distance(data, id) };
            });
        }

        public Person GetProfileByMemberId(string id)
        {
            return Call(data =>
            {
                Person person = Short(data, id);
                person.Positions = Clone(Member(data, id)).Positions;
                return person;
            });
        }

        public People SearchByNameAndCompany(string name, string company, int start, int count)
        {
            return Call(data =>
            {
                List<Person> found = data.Members.Where(m => Contains(m.FirstName + " " + m.LastName, name)
                    && (string.IsNullOrEmpty(company) || (m.Positions != null && m.Positions.Any(p => p.Company != null && Contains(p.Company.Name, company)))))
                    .ToList();
                List<Person> page = found.Skip(start).Take(count).Select(m => Short(data, m.Id)).ToList();
                page.ForEach(p => p.ApiStandardProfileRequest = new ApiStandardProfileRequest());
                return new People
                {
                    Items = page.Count == 0 ? null : new Collection<Person>(page),
                    Start = start,
                    Total = found.Count,
                    NumberOfResults = page.Count
                };
            });
        }

        public bool InvitePerson(string id, string subject, string body, ConnectionType type, ApiStandardProfileRequest request)
        {
            return Call(data =>
            {
                Person member = Member(data, id);
                if (id == data.MemberId)
                    throw new InvalidOperationException("You can't invite yourself.");
                if (Distance(data, id) == 1)
                    throw new InvalidOperationException(member.FirstName + " " + member.LastName + " is already a connection.");
                data.Invitations.Add(new Invitation { To = id, Subject = subject, Body = body, Type = type });
                Save(data);
                return true;
            });
        }

        public void UpdateStatus(string status)
        {
            Call(data =>
            {
                Member(data, data.MemberId).CurrentStatus = status;
                data.Updates.Add(new Update
                {
                    UpdateType = Constants.StatusUpdate,
                    Timestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds,
                    UpdateContent = new UpdateContent { Person = new Person { Id = data.MemberId, CurrentStatus = status } }
                });
                Save(data);
                return true;
            });
        }

        /// <summary>
        /// The updates of the member and the first-degree connections, newest first, inside
        /// after and before where these are set.
        /// </summary>
        public Network GetNetworkUpdates(NetworkUpdateType type, int count, int start, DateTime after, DateTime before)
        {
            return Call(data =>
            {
                List<string> people = Linked(data, data.MemberId).Concat(new[] { data.MemberId }).ToList();
                List<Update> found = data.Updates.Where(u => people.Contains(Subject(u).Id)
                    && (after == DateTime.MinValue || UnixTime.FromUnixTime(u.Timestamp / 1000) > after)
                    && (before == DateTime.MinValue || UnixTime.FromUnixTime(u.Timestamp / 1000) < before))
                    .OrderByDescending(u => u.Timestamp).ToList();
                List<Update> page = found.Skip(start).Take(count).Select(u => Clone(u)).ToList();
                foreach (Update update in page)
                {
                    Person person = update.UpdateContent.Person;
                    Fill(data, Subject(update));
                    if (person != null && person.Connections != null)
                        person.Connections.Items.ToList().ForEach(p => Fill(data, p));
                    if (person != null && person.ReceivedRecommendations != null)
                        person.ReceivedRecommendations.ToList().ForEach(r => Fill(data, r.Recommender));
                    if (person != null && person.GivenRecommendations != null)
                        person.GivenRecommendations.ToList().ForEach(r => Fill(data, r.Recommendee));
                }
                return new Network
                {
                    Updates = new Updates { Items = new Collection<Update>(page), Start = start, Total = found.Count, NumberOfResults = page.Count }
                };
            });
        }

        /// <summary>
        /// Runs a call on the data file. With no access token it throws instead, after writing the
        /// sign-in page; a failing call sets LastError and gives the default.
        /// </summary>
        private T Call<T>(Func<NetworkData, T> call)
        {
            if (string.IsNullOrEmpty(repository.AccessToken))
                throw new SolroLinNotAuthorizedException(new Uri(SignInPage(), UriKind.Relative), "Sign in on the SolroLin page, then enter its verifier code.");
            try
            {
                T result = call(Load());
                Report(null);
                return result;
            }
            catch (Exception e)
            {
                Report(e);
                return default(T);
            }
        }

        /// <summary>Describes the last call: successful when there is no error.</summary>
        private void Report(Exception error)
        {
            Succesfull = error == null;
            LastError = error;
        }

        /// <summary>
        /// Makes a request token and its verifier code, unless one is pending, and writes the page
        /// that states the code. The code has letters only, so the settings keep it as text.
        /// Mono 6.8 can't shell-open a document (its xdg-open fallback never runs), so the address
        /// handed out is a small launcher beside the page that opens it with xdg-open.
        /// </summary>
        private string SignInPage()
        {
            if (string.IsNullOrEmpty(repository.RequestToken))
            {
                var random = new Random();
                repository.VerifierCode = new string(Enumerable.Range(0, 6).Select(i => (char)('A' + random.Next(26))).ToArray());
                repository.RequestToken = Guid.NewGuid().ToString("N");
            }
            string launcher = Path.Combine(Path.GetTempPath(), "solrolin-signin-" + repository.RequestToken);
            File.WriteAllText(launcher + ".html", "<html><body><h1>SolroLin sign-in</h1><p>Your verifier code is <b>"
                + repository.VerifierCode + "</b></p></body></html>");
            File.WriteAllText(launcher, "#!/bin/sh\nexec xdg-open '" + launcher + ".html'\n");
            Process.Start("chmod", "+x '" + launcher + "'").WaitForExit();
            return launcher;
        }

        internal bool Verify(string code)
        {
            if (string.IsNullOrEmpty(repository.RequestToken) || code != repository.VerifierCode)
            {
                Report(new UnauthorizedAccessException("The verifier code is not the one on the sign-in page."));
                return false;
            }
            repository.AccessToken = Guid.NewGuid().ToString("N");
            repository.RequestToken = string.Empty;
            repository.VerifierCode = string.Empty;
            Report(null);
            return true;
        }

        private static string DataFile
        {
            get
            {
                return Environment.GetEnvironmentVariable("SOLROLIN_DATA")
                    ?? Path.Combine(Path.GetDirectoryName(typeof(SolroLinService).Assembly.Location), "network.xml");
            }
        }

        private static NetworkData Load()
        {
            using (Stream stream = File.OpenRead(DataFile))
                return (NetworkData)serializer.Deserialize(stream);
        }

        private static void Save(NetworkData data)
        {
            using (Stream stream = File.Create(DataFile))
                serializer.Serialize(stream, data);
        }

        private static T Clone<T>(T value)
        {
            var cloner = new XmlSerializer(typeof(T));
            var text = new StringWriter();
            cloner.Serialize(text, value);
            T copy = (T)cloner.Deserialize(new StringReader(text.ToString()));
            Prune(copy);
            return copy;
        }

        /// <summary>
        /// XmlSerializer makes every list, even one the data leaves out; the answers give null
        /// for what the data doesn't hold, as the program expects.
        /// </summary>
        private static void Prune(object entity)
        {
            foreach (PropertyInfo property in entity.GetType().GetProperties().Where(p => p.CanWrite))
            {
                object value = property.GetValue(entity, null);
                var list = value as IList;
                if (list != null && list.Count == 0)
                    property.SetValue(entity, null, null);
                else if (list != null)
                    list.Cast<object>().ToList().ForEach(Prune);
                else if (value != null && property.PropertyType.Namespace == typeof(Person).Namespace)
                    Prune(value);
            }
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static Person Member(NetworkData data, string id)
        {
            Person member = data.Members.Find(m => m.Id == id);
            if (member == null)
                throw new ArgumentException("There is no member with id '" + id + "'.");
            return member;
        }

        /// <summary>The person an update is about: its person, or the poster of a job.</summary>
        private static Person Subject(Update update)
        {
            return update.UpdateContent.Person ?? update.UpdateContent.Job.Poster;
        }

        private static IEnumerable<string> Linked(NetworkData data, string id)
        {
            return data.Links.Where(l => l.A == id || l.B == id).Select(l => l.A == id ? l.B : l.A);
        }

        /// <summary>Degrees from the member, breadth first: 0 for the member, 1 to 3, else -1.</summary>
        private static int Distance(NetworkData data, string id)
        {
            var seen = new List<string> { data.MemberId };
            var ring = new List<string> { data.MemberId };
            for (int distance = 0; distance <= 3; distance++)
            {
                if (ring.Contains(id))
                    return distance;
                ring = ring.SelectMany(r => Linked(data, r)).Distinct().Except(seen).ToList();
                seen.AddRange(ring);
            }
            return -1;
        }

        private static string Picture(string file)
        {
            return string.IsNullOrEmpty(file) ? null : new Uri(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DataFile)), file)).AbsoluteUri;
        }

        /// <summary>Completes a person that the data names by id with its names, headline and picture.</summary>
        private static void Fill(NetworkData data, Person person)
        {
            Person member = Member(data, person.Id);
            person.FirstName = member.FirstName;
            person.LastName = member.LastName;
            person.Headline = person.Headline ?? member.Headline;
            person.PictureUrl = Picture(member.PictureUrl);
        }

        private static Person Short(NetworkData data, string id)
        {
            var person = new Person { Id = id, Distance = Distance(data, id) };
            Fill(data, person);
            return person;
        }

        private static Person Full(NetworkData data, string id)
        {
            Person person = Clone(Member(data, id));
            person.Distance = Distance(data, id);
            person.PictureUrl = Picture(person.PictureUrl);
            return person;
        }
    }

    public class SolroLinSecurity
    {
        private readonly SolroLinService service;

        internal SolroLinSecurity(SolroLinService service)
        {
            this.service = service;
        }

        /// <summary>Signs in when the code is the one on the sign-in page.</summary>
        public bool VerifyRequestToken(string code)
        {
            return service.Verify(code);
        }
    }

    /// <summary>The network data file.</summary>
    [XmlRoot("Network")]
    public class NetworkData
    {
        public string MemberId { get; set; }
        public List<Person> Members { get; set; }
        public List<Link> Links { get; set; }
        public List<Update> Updates { get; set; }
        public List<Invitation> Invitations { get; set; }
    }

    /// <summary>A connection between two members.</summary>
    public class Link
    {
        [XmlAttribute]
        public string A { get; set; }
        [XmlAttribute]
        public string B { get; set; }
    }

    public class Invitation
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public ConnectionType Type { get; set; }
    }
}
