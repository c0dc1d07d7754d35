using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LinkedService.Mobile;
using Microsoft.Practices.Mobile.ContainerModel;
using SolroLin.Mobile;
using TouchUI;
using TouchUI.System.Mobile.Mvc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as ApplicationManager joins it: its container, NavigatorService, the real
/// views and controllers, and the stand-in service on a copy of the data file. The main window is
/// shown once, as Start shows it; message boxes are closed and kept in Messages.
/// </summary>
static class App
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    public static readonly string Data = Path.Combine(Path.GetTempPath(), "solrolin-test-" + Guid.NewGuid().ToString("N") + ".xml");
    public static readonly List<string> Messages = new List<string>();

    static App()
    {
        Environment.SetEnvironmentVariable("SOLROLIN_DATA", Data);
        var closer = new Timer { Interval = 20 };
        closer.Tick += (sender, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Messages.Add((string)Field(box, "msgbox_text"));
                box.Close();
            }
        };
        closer.Start();
        // Started as a signed-in member whose start screen is none, so the main window's first-run
        // steps are done once here and its timer then only repaints.
        Reset();
        Config.SetItem("MainScreen", "");
        Resolve<MainFormController>().Initialize();
        Main.Show();
        Run(() => Field(Main, "authenticated").Equals(true));
    }

    public static IConfiguration Config
    {
        get { return ApplicationManager.Configuration; }
    }

    public static MainForm Main
    {
        get { return Resolve<MainForm>(); }
    }

    public static T Resolve<T>()
    {
        return ((Container)Field(typeof(ApplicationManager), "container")).Resolve<T>();
    }

    /// <summary>A fresh data file and the settings of a member who allowed the network.</summary>
    public static void Reset(bool signedIn = true)
    {
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "network.xml"), Data, true);
        Config.SetItem("NetworkPermission", true);
        Config.SetItem("AuthenticationPending", false);
        Config.SetItem("CurrentUser", "m00");
        Config.SetItem("AccessToken", "");
        Config.SetItem("RequestToken", "");
        ApplicationManager.LastPerson = null;
        Messages.Clear();
        if (signedIn)
        {
            try
            {
                ApplicationManager.Service.GetCurrentUser();
            }
            catch (SolroLinNotAuthorizedException e)
            {
                ApplicationManager.Service.Security.VerifyRequestToken(CodeOn(e.AuthorizationUri.ToString()));
            }
        }
    }

    /// <summary>The verifier code that the sign-in page beside the launcher states.</summary>
    public static string CodeOn(string launcher)
    {
        return Regex.Match(File.ReadAllText(launcher + ".html"), "<b>(\\w+)</b>").Groups[1].Value;
    }

    public static object Field(object target, string name)
    {
        var type = target as Type ?? target.GetType();
        for (; type.GetField(name, Any) == null; type = type.BaseType) { }
        return type.GetField(name, Any).GetValue(target is Type ? null : target);
    }

    public static object Call(object target, string name, params object[] args)
    {
        var type = target as Type ?? target.GetType();
        return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
    }

    public static ScrollList List(object dialog)
    {
        return (ScrollList)Field(dialog, "scrollList");
    }

    /// <summary>Sends an action as the main window's menu, action bar and timer do.</summary>
    public static void Send(string action)
    {
        Call(Main, "SendAction", action);
    }

    /// <summary>The dialog that the main window shows.</summary>
    public static object Top
    {
        get { return Field(typeof(NavigatorService), "top"); }
    }

    /// <summary>Lets the main window's timer run until done.</summary>
    public static void Run(Func<bool> done)
    {
        Call(Main, "OnActivated", EventArgs.Empty);
        Pump(done);
    }

    public static void Pump(Func<bool> done)
    {
        for (var end = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < end; )
            Application.DoEvents();
    }

    public static void Mouse(string what, int x, int y)
    {
        Call(Main, "On" + what, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    public static void Tap(int x, int y)
    {
        Mouse("MouseDown", x, y);
        Mouse("MouseUp", x, y);
    }

    public static void Swipe()
    {
        Mouse("MouseDown", 200, 100);
        Mouse("MouseMove", 100, 100);
        Mouse("MouseUp", 100, 100);
    }

    public static void Key(string what, Keys key)
    {
        Call(Main, "OnKey" + what, new KeyEventArgs(key));
    }

    public static void Press(Keys key)
    {
        Key("Down", key);
        Key("Up", key);
    }

    public static void Paint(Bitmap bitmap)
    {
        using (var g = Graphics.FromImage(bitmap))
            Call(Main, "OnPaint", new PaintEventArgs(g, new Rectangle(Point.Empty, bitmap.Size)));
    }

    public static MenuItem Item(Form form, string text)
    {
        Func<Menu, IEnumerable<MenuItem>> all = null;
        all = menu => menu.MenuItems.Cast<MenuItem>().SelectMany(i => new[] { i }.Concat(all(i)));
        return all(form.Menu).First(i => i.Text == text);
    }

    public static void Click(Form form, string text)
    {
        Item(form, text).PerformClick();
    }

    public static System.Windows.Forms.Control Control(Form form, string name)
    {
        return form.Controls.Find(name, true).Single();
    }

    /// <summary>Whether the action asked the application to exit; the exit is called off.</summary>
    public static bool Exits(Action action)
    {
        var exit = false;
        FormClosingEventHandler cancel = (sender, e) =>
        {
            exit |= e.CloseReason == CloseReason.ApplicationExitCall;
            e.Cancel = true;
        };
        var forms = Application.OpenForms.Cast<Form>().ToList();
        forms.ForEach(f => f.FormClosing += cancel);
        action();
        forms.ForEach(f => f.FormClosing -= cancel);
        return exit;
    }
}
