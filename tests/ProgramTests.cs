/*
 * These tests drive the real program through App's helpers, one at a time, on the single main
 * window that App's static constructor shows. Most start with App.Reset, which copies network.xml
 * over the data file and signs in member m00 unless told not to. Results are checked through
 * configuration items, views resolved from the container, the message boxes that App closes and
 * keeps in App.Messages, and App.Exits, which cancels any exit the action asks for.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LinkedService.Mobile;
using Microsoft.Win32;
using SolroLin.Mobile;
using SolroLin.Mobile.Properties;
using TouchUI.System.Mobile.Mvc;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void MainWindowHasItsMenuAndAnActionBarWhoseButtonsOpenTheirScreens()
    {
        App.Reset();
        var main = App.Main;
        using (var frame = new Bitmap(240, 320))
        {
            App.Paint(frame);
            // The frame is 240 by 320, so pixel (30, 312) lies in its bottom eight rows, where the
            // test expects the action bar's colour.
            Assert.Equal(Color.FromArgb(0, 102, 153).ToArgb(), frame.GetPixel(30, 312).ToArgb());
        }
        Assert.Equal(new[] { Strings.Menu, Strings.Exit }, main.Menu.MenuItems.Cast<MenuItem>().Select(i => i.Text));
        Assert.Equal(new[] { "Search", "Profile", "Status", "Connections", "Updates", "Invite" },
            main.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Select(i => i.Text));

        // The pointer moves to the same point before the tap. At x 150 the tap is expected to open
        // the Profile screen for the signed-in member, m00.
        App.Mouse("MouseMove", 150, 300);
        App.Tap(150, 300);

        Assert.Equal("m00", App.Resolve<ProfileDialog>().Model.Id);
    }

    [Fact]
    public void NetworkPermissionYesStoresItAndNoStoresTheRefusalAndExits()
    {
        App.Reset();
        // The permission is turned off first, so that the Permission action shows the view and Yes
        // has something to store.
        App.Config.SetItem("NetworkPermission", false);
        App.Send("Permission");
        var view = App.Resolve<NetworkPermissionView>();
        Assert.True(view.Visible);

        App.Click(view, Strings.Yes);
        Assert.True(App.Config.GetItem<bool>("NetworkPermission"));
        Assert.False(view.Visible);

        // No is clicked after Yes. App.Exits cancels the exit it asks for, so the test run goes
        // on, and the stored permission has turned false.
        Assert.True(App.Exits(() => App.Click(view, Strings.No)));
        Assert.False(App.Config.GetItem<bool>("NetworkPermission"));
    }

    [Fact]
    public void SignInWithTheCodeOfTheSignInPage()
    {
        // Without the sign-in, AccessToken stays empty, so the service throws and the Authenticate
        // action gets a sign-in page and its launcher.
        App.Reset(signedIn: false);
        App.Send("Authenticate");
        var login = App.Resolve<LoginForm>();
        Assert.True(login.Visible);
        Assert.True(App.Config.GetItem<bool>("AuthenticationPending"));

        // AuthorizationURL holds the launcher path, and CodeOn reads the code from the .html page
        // written beside it.
        App.Control(login, "VerifierCodeTbx").Text = App.CodeOn(login.Model.AuthorizationURL);
        App.Click(login, Strings.Ok);

        Assert.False(login.Visible);
        Assert.Equal("Varga", ApplicationManager.Service.GetCurrentUser().LastName);
    }

    [Fact]
    public void SignInFormSendsNoEmptyCodeShowsAPassedErrorAndCancelExits()
    {
        App.Reset(signedIn: false);
        App.Send("Authenticate");
        var login = App.Resolve<LoginForm>();
        // An empty code must leave sign-in pending and the service still unauthorized.
        App.Control(login, "VerifierCodeTbx").Text = "";
        App.Click(login, Strings.Ok);
        Assert.True(App.Config.GetItem<bool>("AuthenticationPending"));
        Assert.Throws<SolroLinNotAuthorizedException>(() => ApplicationManager.Service.GetCurrentUser());

        // The inner exception's message is expected on the form, not the outer Message, and the
        // code box is hidden while the error shows.
        NavigatorService.Navigator.Navigate<LoginController>(new SolroLin.Mobile.ErrorEventArgs { Message = "outer", Exception = new Exception("inner") });
        Assert.True(login.Model.ExceptionOccured);
        Assert.Equal("inner", App.Control(login, "ExceptionLbl").Text);
        Assert.False(App.Control(login, "VerifierCodeTbx").Visible);

        // A second navigation with no exception clears the error state and the address.
        NavigatorService.Navigator.Navigate<LoginController>(new SolroLin.Mobile.ErrorEventArgs { Message = "retry" });
        Assert.False(login.Model.ExceptionOccured);
        Assert.Equal("", login.Model.AuthorizationURL);

        Assert.True(App.Exits(() => App.Click(login, Strings.Cancel)));
    }

    [Fact]
    public void StartSignedInOpensTheMainScreenAndStoresTheCurrentUser()
    {
        App.Reset();
        // Blanking CurrentUser and naming Connections as the start screen lets the Permission
        // update run the start path, which should store m00 again and open that screen. MainScreen
        // is cleared right away to restore what App's static constructor set.
        App.Config.SetItem("CurrentUser", "");
        App.Config.SetItem("MainScreen", "Connections");
        NavigatorService.Navigator.Navigate<ProfileController>();
        App.Main.UpdateView("Permission");
        App.Run(() => App.Top is ConnectionsDialog);
        App.Config.SetItem("MainScreen", "");

        Assert.Equal("m00", App.Config.GetItem<string>("CurrentUser"));
        Assert.Same(App.Resolve<ConnectionsDialog>(), App.Top);

        App.Config.SetItem("CurrentUser", "");
        // With the data file gone, the service's load fails and sets LastError. The test expects
        // exactly that message, once, in a message box.
        File.Delete(App.Data);
        App.Send("Authenticate");
        Assert.Equal(new[] { ApplicationManager.Service.LastError.Message }, App.Messages);
    }

    [Fact]
    public void ActionsPendingSignInUnknownAndEmpty()
    {
        App.Reset(signedIn: false);
        App.Send("Profile");
        Assert.True(App.Config.GetItem<bool>("AuthenticationPending"));
        Assert.True(App.Resolve<LoginForm>().Visible);

        App.Reset();
        // An unknown action gives one NotImplemented message, and the empty action gives none.
        App.Send("Teleport");
        App.Send("");
        Assert.Equal(new[] { string.Format(Strings.NotImplemented, "Teleport") }, App.Messages);
    }

    [Fact]
    public void AuthenticateMenuShownWhileSignInIsPendingOpensTheSignInForm()
    {
        App.Reset(signedIn: false);
        // Painting is what the test relies on to refresh the menu. With sign-in pending and no
        // current user, only Authenticate is expected to be enabled.
        App.Config.SetItem("AuthenticationPending", true);
        App.Config.SetItem("CurrentUser", "");
        App.Paint(new Bitmap(240, 320));
        var authenticate = App.Item(App.Main, Strings.Authenticate);
        Assert.True(authenticate.Enabled);
        Assert.False(App.Item(App.Main, Strings.Search).Enabled);

        authenticate.PerformClick();

        Assert.True(App.Resolve<LoginForm>().Visible);
        App.Reset();
        App.Paint(new Bitmap(240, 320));
        Assert.DoesNotContain(App.Main.Menu.MenuItems[0].MenuItems.Cast<MenuItem>(), i => i.Text == Strings.Authenticate);
    }

    [Fact]
    public void InviteMenuOnlyForALastPersonWhoIsNeitherAConnectionNorTheMember()
    {
        App.Reset();
        var invite = App.Item(App.Main, Strings.InviteMenu);
        // Each entry is id:distance:expected. Both m12 at two degrees and m15 out of reach (-1)
        // may be invited, but neither the connection m01 nor the member m00 may be.
        foreach (var person in new[] { "m12:2:True", "m15:-1:True", "m01:1:False", "m00:0:False" }.Select(s => s.Split(':')))
        {
            ApplicationManager.LastPerson = new LinkedService.Mobile.ServiceEntities.Person { Id = person[0], Distance = int.Parse(person[1]) };
            App.Paint(new Bitmap(240, 320));
            Assert.Equal(bool.Parse(person[2]), invite.Enabled);
        }
    }

    [Fact]
    public void ZoomChordZoomsInAndOutAndAnyOtherKeyEndsIt()
    {
        App.Reset();
        int factor = Common.Instance.ZoomFactor;
        float size = Common.Instance.Font.Size;
        // The chord holds the arrow and F20 together. It releases the arrow, then the last key,
        // then F20.
        Action<Keys, Keys> chord = (arrow, last) =>
        {
            App.Key("Down", arrow);
            App.Key("Down", Keys.F20);
            App.Key("Up", arrow);
            App.Key("Up", last);
            App.Key("Up", Keys.F20);
        };

        // Up zooms in: the factor drops by one and the font grows. Down restores it, and a chord
        // ending on A leaves the factor unchanged.
        chord(Keys.Up, Keys.F20);
        Assert.Equal(factor - 1, Common.Instance.ZoomFactor);
        Assert.True(Common.Instance.Font.Size > size);
        chord(Keys.Down, Keys.F20);
        Assert.Equal(factor, Common.Instance.ZoomFactor);
        chord(Keys.Down, Keys.A);
        Assert.Equal(factor, Common.Instance.ZoomFactor);
    }

    [Fact]
    public void ExitMenuItemClosesTheProgram()
    {
        // No Reset is needed here, since the main window and its menu exist from App's static
        // constructor.
        Assert.True(App.Exits(() => App.Click(App.Main, Strings.Exit)));
    }

    [Fact]
    public void UnhandledExceptionIsDumpedUnderDumpPath()
    {
        // A fresh temporary folder ensures that the Dump directory holds only this test's file.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        App.Config.SetItem("DumpPath", path);

        // The handler is static, so it is called with a null sender.
        App.Call(Type.GetType("SolroLin.Mobile.Program, SolroLinMobile"), "CurrentDomain_UnhandledException",
            null, new UnhandledExceptionEventArgs(new InvalidOperationException("boom"), true));

        var dump = Directory.GetFiles(Path.Combine(path, "Dump")).Single();
        Assert.EndsWith("_exception.xml", dump);
        Assert.Contains("boom", File.ReadAllText(dump));
    }

    [Fact]
    public void SettingsAreKeptInTheRegistryAndReadBackTyped()
    {
        // Two separate Configuration objects check that values survive through the registry and
        // come back with their types. The stored int reads back from the key as the string "25".
        var settings = new Configuration();
        settings.SetItem("MaxNrOfUpdates", 25);
        settings.SetItem("NetworkPermission", true);
        settings.SetItem("DigitsOnly", "4711");
        settings.SetItem("DumpPath", "/tmp/dumps");
        // A name that has never been set gives the default passed in, here 7.
        Assert.Equal(7, settings.GetItem("Fresh" + Guid.NewGuid().ToString("N"), 7));

        var again = new Configuration();
        Assert.Equal(25, again.GetItem<int>("MaxNrOfUpdates"));
        Assert.True(again.GetItem<bool>("NetworkPermission"));
        Assert.Equal("4711", again.GetItem<string>("DigitsOnly"));
        Assert.Equal("/tmp/dumps", again.GetItem<string>("DumpPath"));
        Assert.Contains(again.ContainedItems, name => name.StartsWith("Fresh"));
        Assert.Equal("25", Registry.CurrentUser.OpenSubKey("Software\\SolroLin for Windows Mobile").GetValue("MaxNrOfUpdates").ToString());
    }
}
