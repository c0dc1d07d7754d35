// Stand-in for the SolroLin network's client library (LinkedService.Mobile): the settings
// interface, the token store, the pictures, the update codes and the time conversion the
// program calls. The server itself is stood in for by SolroLinService.cs.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using CommonServiceLocator;

namespace LinkedService.Mobile
{
    public interface IConfiguration
    {
        string[] ContainedItems { get; }
        T GetItem<T>(string name);
        T GetItem<T>(string name, T def);
        void SetItem<T>(string name, T item);
    }

    /// <summary>
    /// Keeps the tokens of the sign-in in the program's configuration, so a sign-in, or one that
    /// is pending, lasts between runs.
    /// </summary>
    public class OAuthDataRepository
    {
        private static IConfiguration Configuration
        {
            get { return ServiceLocator.Current.GetInstance<IConfiguration>(); }
        }

        public string AccessToken
        {
            get { return Configuration.GetItem<string>("AccessToken"); }
            set { Configuration.SetItem("AccessToken", value); }
        }

        public string RequestToken
        {
            get { return Configuration.GetItem<string>("RequestToken"); }
            set { Configuration.SetItem("RequestToken", value); }
        }

        public string VerifierCode
        {
            get { return Configuration.GetItem<string>("VerifierCode"); }
            set { Configuration.SetItem("VerifierCode", value); }
        }
    }

    public class SolroLinNotAuthorizedException : Exception
    {
        public SolroLinNotAuthorizedException()
        {
        }

        public SolroLinNotAuthorizedException(Uri authorizationUri, string message)
            : base(message)
        {
            AuthorizationUri = authorizationUri;
        }

        public Uri AuthorizationUri { get; private set; }
    }

    public class ProfileImage
    {
        public Bitmap Picture { get; set; }
        public bool Loaded { get; set; }
        public string PictureUrl { get; set; }
    }

    public class ProfileImageLoader
    {
        public static readonly ProfileImageLoader Instance = new ProfileImageLoader();

        /// <summary>Reads the picture at once; Loaded stays false when it can't be read.</summary>
        public ProfileImage Create(string url)
        {
            Bitmap picture = LoadPicture(url);
            return new ProfileImage { PictureUrl = url, Picture = picture, Loaded = picture != null };
        }

        /// <summary>The picture at a file path or URI, or null when it can't be read.</summary>
        public static Bitmap LoadPicture(string url)
        {
            try
            {
                var memory = new MemoryStream();
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream stream = response.GetResponseStream())
                    stream.CopyTo(memory);
                // GDI+ reads the stream for as long as the bitmap lives, so it stays open.
                return new Bitmap(memory);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public static class UnixTime
    {
        public static DateTime FromUnixTime(long seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
        }
    }

    public enum ConnectionType
    {
        Colleague
    }
}
