/*
 * Starts the application after hooking an unhandled-exception handler that writes each crash to a
 * file.
 */
using System;
using System.IO;

namespace SolroLin.Mobile
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // The handler is registered before Start, so failures during startup are also written.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            ApplicationManager.Start();            
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The path is the configured DumpPath plus Dump\<ticks>_exception.xml; the tick count
            // keeps dumps from different moments apart.
            var fileName = new Configuration().GetItem<string>("DumpPath") + @"\Dump\" + DateTime.Now.Ticks.ToString() + "_exception.xml" ;
            
            if (!Directory.Exists(new FileInfo(fileName).Directory.FullName))
            {
                System.IO.Directory.CreateDirectory(new FileInfo(fileName).Directory.FullName);                
            }           

            using (StreamWriter writer = new StreamWriter(fileName))
            {
                // The text of the event arguments is written first, then the exception's own text
                // when there is one.
                writer.WriteLine(e.ToString());
                if (e.ExceptionObject != null)
                {
                    writer.WriteLine(e.ExceptionObject.ToString());
                }
                writer.Flush();
                writer.Close();
            }
        }
    }
}
