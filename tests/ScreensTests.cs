/*
 * These xUnit tests drive the mobile app's screens through the App helper. Each test resets App,
 * sends a command name such as "Updates", "Connections" or "Search", and resolves the dialog or
 * view that opens. It then acts through taps, swipes, keys, mouse events or menu clicks, and
 * asserts on models, the top screen, App.Messages or the data file. Private members are reached by
 * reflection, App.Call and App.Field. Deleting App.Data makes service calls fail, and the tests
 * expect the service's last error as the only message.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LinkedService.Mobile.ServiceEntities;
using SolroLin.Mobile;
using SolroLin.Mobile.Properties;
using TouchUI;
using TouchUI.System.Mobile.Mvc;
using Xunit;

public class ScreensTests
{
    /// <summary>Scrolls the list so that the row is the first, and taps it.</summary>
    static void TapRow(ScrollList list, int row)
    {
        // Negative ScrollTop moves the content up, so minus row times item height puts that row
        // first; with a height of 40, row 3 gives -120.
        list.ScrollTop = -row * list.ListItemHeight;
        App.Tap(100, 20);
    }

    [Fact]
    public void UpdatesOpenThePeopleOfAConnectionUpdateOrTheProfileAndASwipeGoesBack()
    {
        App.Reset();
        // Nulls the controller's private _updates field by reflection before the data file is
        // deleted, so the first send has to reach the failing service.
        typeof(UpdatesController).GetField("_updates", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(App.Resolve<UpdatesController>(), null);
        File.Delete(App.Data);
        App.Send("Updates");
        Assert.Equal(new[] { ApplicationManager.Service.LastError.Message }, App.Messages);
        // The second Reset comes before a send that must yield a non-empty list.
        App.Reset();
        App.Send("Updates");
        var updates = App.Resolve<UpdatesDialog>();
        Assert.Same(updates, App.Top);
        var items = updates.Model.Items.ToList();
        Assert.NotEmpty(items);
        // One list row per model item, so indexes from FindIndex below are also list row numbers.
        Assert.Equal(items.Count, App.List(updates).ListItems.Count);

        // A CONN update of member m03 opens the people it carries, in stored order.
        TapRow(App.List(updates), items.FindIndex(u => u.UpdateType == "CONN" && u.UpdateContent.Person.Id == "m03"));
        var people = App.Resolve<ConnectionsDialog>();
        Assert.Same(people, App.Top);
        Assert.Equal(new[] { "Carl", "Lena", "Erik" }, people.Model.People.Items.Select(p => p.FirstName));

        // The swipe returns to the same updates dialog, so the item indexes stay valid for the
        // next tap.
        App.Swipe();
        Assert.Same(updates, App.Top);
        // A STAT update opens the profile of its own poster.
        TapRow(App.List(updates), items.FindIndex(u => u.UpdateType == "STAT" && u.UpdateContent.Person.Id == "m01"));
        Assert.Equal("Anders", App.Resolve<ProfileDialog>().Model.FirstName);
    }

    [Fact]
    public void GroupUpdatesKeepsOnePerPersonAndTypeADayAndAddsLaterConnections()
    {
        // Milliseconds since the Unix epoch for a UTC day and hour of one fixed month; hours 11
        // and 13 of one day differ by 7,200,000.
        Func<int, int, long> at = (day, hour) => (long)(new DateTime(2026, 12, day, hour, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1)).TotalMilliseconds;
        // Update by person "p" at noon of the given day, carrying one connection with the given
        // id.
        Func<string, int, string, Update> update = (type, day, person) => new Update
        {
            UpdateType = type,
            Timestamp = at(day, 12),
            UpdateContent = new UpdateContent { Person = new Person { Id = "p", Connections = new Connections { Items = new Collection<Person> { new Person { Id = person } } } } }
        };
        // Status of person "s" on day 12 at the given hour.
        Func<int, string, Update> status = (hour, text) => new Update
        {
            UpdateType = "STAT",
            Timestamp = at(12, hour),
            UpdateContent = new UpdateContent { Person = new Person { Id = "s", CurrentStatus = text } }
        };
        Func<string, Update> job = poster => new Update { UpdateType = "JOBP", Timestamp = at(12, 12), UpdateContent = new UpdateContent { Job = new Job { Poster = new Person { Id = poster } } } };
        // Nine inputs: three day-12 CONN updates of "p" (the third has no Connections), a STAT of
        // "p", two statuses of "s", jobs of two posters and a day-11 CONN.
        var network = new Network { Updates = new Updates { Items = new Collection<Update> {
            update("CONN", 12, "a"), update("CONN", 12, "b"), new Update { UpdateType = "CONN", Timestamp = at(12, 12), UpdateContent = new UpdateContent { Person = new Person { Id = "p" } } },
            update("STAT", 12, "c"), status(13, "newer"), status(11, "older"), job("x"), job("y"), update("CONN", 11, "d") } } };

        // GroupUpdates is private, so it is invoked by name on the resolved controller.
        var grouped = ((Network)App.Call(App.Resolve<UpdatesController>(), "GroupUpdates", network)).Updates;

        // Day-12 CONN updates merge into one, the two statuses of "s" collapse to one, jobs of
        // different posters both stay, and the day-11 CONN stays apart.
        Assert.Equal(new[] { "CONN", "STAT", "STAT", "JOBP", "JOBP", "CONN" }, grouped.Items.Select(u => u.UpdateType));
        Assert.Equal(new[] { "a", "b" }, grouped.Items[0].UpdateContent.Person.Connections.Items.Select(p => p.Id));
        Assert.Equal("newer", grouped.Items[2].UpdateContent.Person.CurrentStatus);
        Assert.Equal("d", grouped.Items[5].UpdateContent.Person.Connections.Items.Single().Id);
        // Total must match the reduced count of 6, not the 9 inputs.
        Assert.Equal(6, grouped.Total);
    }

    [Fact]
    public void UpdateItemFactoryGivesEachCodeItsItem()
    {
        // Each entry pairs a type code with the expected item class prefix; QSTN, ANSW and an
        // unknown code all map to Other.
        var expected = new[] { "PICT:Picture", "PICU:Picture", "CONN:Connection", "NCON:NewConnection", "STAT:Status",
            "PRFU:Profile", "JGRP:Group", "PROF:Profession", "APPS:Application", "APPM:Application",
            "PREC:Recommendation", "JOBP:JobPosting", "QSTN:Other", "ANSW:Other", "XXXX:Other" };
        // A 240 by 320 bitmap supplies a Graphics, so every item can be painted without a form.
        using (var g = Graphics.FromImage(new Bitmap(240, 320)))
        {
            foreach (var pair in expected.Select(e => e.Split(':')))
            {
                var update = new Update { UpdateType = pair[0], UpdateContent = new UpdateContent { Person = new Person { Id = "p" } } };
                var item = UpdateItemFactory.Create(0, update);
                Assert.Equal(pair[1] + "UpdateListItem", item.GetType().Name);
                item.Paint(g);
            }
            // A PREC update with no Person must still paint without throwing.
            UpdateItemFactory.Create(0, new Update { UpdateType = "PREC", UpdateContent = new UpdateContent() }).Paint(g);
        }
    }

    [Fact]
    public void ConnectionsShowLetterHeadersAndOpenAProfileByTapOrKeys()
    {
        App.Reset();
        App.Send("Connections");
        var dialog = App.Resolve<ConnectionsDialog>();
        var list = App.List(dialog);
        // One header per initial letter present, B to K, interleaved with the 11 connection rows.
        Assert.Equal("BCDEFGHIJK", string.Concat(list.ListItems.OfType<HeaderListItem>().Select(h => h.Text)));
        Assert.Equal(11, list.ListItems.OfType<ConnectionListItem>().Count());

        // Row 0 is the B header, so row 1 is the first connection.
        TapRow(list, 1);
        Assert.Equal("Anders", App.Resolve<ProfileDialog>().Model.FirstName);
        App.Swipe();
        Assert.Same(dialog, App.Top);

        // Down moves the selection from row 1 to row 2, and Enter opens that connection.
        list.SelectedLine = 1;
        App.Press(Keys.Down);
        App.Press(Keys.Enter);
        Assert.Equal("Karin", App.Resolve<ProfileDialog>().Model.FirstName);
        App.Swipe();
        Assert.Same(dialog, App.Top);
    }

    [Fact]
    public void ConnectionHeadersOnlyPastTheSettingAndTheJumpBarMovesTheList()
    {
        App.Reset();
        // With 11 connections, a setting of 20 shows no headers and 10 does.
        App.Config.SetItem("", 20);
        App.Send("Connections");
        var list = App.List(App.Resolve<ConnectionsDialog>());
        Assert.Empty(list.ListItems.OfType<HeaderListItem>());

        App.Config.SetItem("", 10);
        App.Send("Connections");
        var bar = (AlphabetBar)App.Field(App.Resolve<ConnectionsDialog>(), "alphabetBar");
        // Resets ScrollTop so the asserted value comes from the bar tap alone.
        list.ScrollTop = 0;
        // The bar is split into 26 equal bands and band 3 is D; with a height of 260 that band is
        // 30 to 39 and the tap lands at 32.
        App.Tap(bar.Bounds.Left + 2, bar.Bounds.Top + bar.Bounds.Height * 3 / 26 + 2);
        Assert.Equal(-list.ListItems.FindIndex(i => i is HeaderListItem && ((HeaderListItem)i).Text == "D") * list.ListItemHeight, list.ScrollTop);
    }

    [Fact]
    public void ProfilesOfTheMemberAndOthersScrollByDragAndKeys()
    {
        App.Reset();
        App.Send("Profile");
        var dialog = App.Resolve<ProfileDialog>();
        Assert.Equal("Product strategy, mobile apps, user research", dialog.Model.Specialties);
        // Opening a profile records its model as LastPerson.
        Assert.Same(dialog.Model, ApplicationManager.LastPerson);

        var panel = (ScrollPanel)App.Field(dialog, "detailScrollPanel");
        // Paints around the drag; the one after release is where the fling moves past -50.
        App.Paint(new System.Drawing.Bitmap(240, 320));
        App.Mouse("MouseDown", 100, 200);
        App.Mouse("MouseMove", 100, 150);
        // Dragging from y 200 to 150 moves the content up 50.
        Assert.Equal(-50, panel.ScrollTop);
        App.Mouse("MouseUp", 100, 150);
        App.Paint(new System.Drawing.Bitmap(240, 320));
        var flung = panel.ScrollTop;
        Assert.True(flung < -50);
        App.Press(Keys.Up);
        // Up scrolls 80 toward the top, capped at 0; from -174 it gives -94.
        Assert.Equal(Math.Min(0, flung + 80), panel.ScrollTop);
    }

    [Fact]
    public void ProfileCallsByDistance()
    {
        App.Reset();
        // Navigates with a Person holding only id and distance and returns the model the dialog
        // shows.
        Func<string, int, Person> open = (id, distance) =>
        {
            NavigatorService.Navigator.Navigate<ProfileController>(new Person { Id = id, Distance = distance });
            return App.Resolve<ProfileDialog>().Model;
        };

        // The passed distance is replaced by the fetched one: m12 becomes 2, m15 is outside at -1
        // with no summary but with positions, m00 stays 0.
        Assert.Equal(2, open("m12", 0).Distance);
        Assert.Equal("Designs timber buildings.", ApplicationManager.LastPerson.Summary);
        var outside = open("m15", 0);
        Assert.Equal(-1, outside.Distance);
        Assert.Null(outside.Summary);
        Assert.Equal("Photographer", outside.Positions.Single().Title);
        Assert.Equal("Ivan", open("m09", 1).FirstName);
        Assert.Equal(0, open("m00", 0).Distance);
    }

    [Fact]
    public void SearchShowsSortedResultsOrNoResultsAndCancelReturns()
    {
        App.Reset();
        App.Send("Search");
        var view = App.Resolve<SearchView>();
        App.Control(view, "SearchTextbox").Text = "berg";
        App.Control(view, "companyNameTextBox").Text = "";
        App.Click(view, Strings.Ok);
        // Matches for "berg" come back sorted by name.
        Assert.Equal(new[] { "Anders Berg", "Karin Berg" }, App.Resolve<ConnectionsDialog>().Model.People.Items.Select(p => p.Name));

        App.Send("Search");
        App.Control(view, "SearchTextbox").Text = "nobody";
        App.Click(view, Strings.Ok);
        // The same view is reused; with no match it stays open and shows NoResults in the text
        // box.
        Assert.Equal(Strings.NoResults, App.Control(view, "SearchTextbox").Text);

        App.Click(view, Strings.Cancel);
        Assert.False(view.Visible);
    }

    [Fact]
    public void SearchPagesUpToTheLimitSortsAndReportsAFailedCall()
    {
        App.Reset();
        App.Send("Search");
        var view = App.Resolve<SearchView>();
        // Limits results to 10; it is set back to 50 right after reading the names, before any
        // assertion can throw.
        App.Config.SetItem("MaxNrOfSearchResults", 10);
        App.Control(view, "SearchTextbox").Text = "a";
        App.Control(view, "companyNameTextBox").Text = "";
        App.Click(view, Strings.Ok);
        var names = App.Resolve<ConnectionsDialog>().Model.People.Items.Select(p => p.LastName + " " + p.FirstName).ToList();
        App.Config.SetItem("MaxNrOfSearchResults", 50);
        Assert.Equal(10, names.Count);
        // Names read as last name then first name must already be in ordinal order.
        Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);

        App.Send("Search");
        App.Control(view, "companyNameTextBox").Text = "fjord";
        App.Click(view, Strings.Ok);
        // A company filter of "fjord" narrows the results to four people.
        Assert.Equal(new[] { "Dahl", "Falk", "Nilsson", "Varga" }, App.Resolve<ConnectionsDialog>().Model.People.Items.Select(p => p.LastName));

        // Without the data file the search call fails and its error is the only message.
        File.Delete(App.Data);
        App.Send("Search");
        App.Click(view, Strings.Ok);
        Assert.Equal(new[] { ApplicationManager.Service.LastError.Message }, App.Messages);
    }

    [Fact]
    public void StatusOkPostsTheStatusAndCancelReturns()
    {
        App.Reset();
        App.Send("Status");
        var view = App.Resolve<StatusView>();
        App.Control(view, "StatusTextbox").Text = "is writing tests";
        App.Click(view, Strings.Ok);

        Assert.Equal("is writing tests", ApplicationManager.Service.GetCurrentUserF().CurrentStatus);
        // Asks for one update from offset 0, which must be the status just posted.
        var latest = ApplicationManager.Service.GetNetworkUpdates(NetworkUpdateType.CONN, 1, 0, DateTime.MinValue, DateTime.MinValue).Updates.Items.Single();
        Assert.Equal("is writing tests", latest.UpdateContent.Person.CurrentStatus);

        App.Send("Status");
        App.Click(view, Strings.Cancel);
        Assert.False(view.Visible);
    }

    [Fact]
    public void InviteSendsToTheLastProfileAndShowsARefusal()
    {
        App.Reset();
        // m15 is outside the network, so inviting it is allowed.
        NavigatorService.Navigator.Navigate<ProfileController>(new Person { Id = "m15" });
        App.Send("Invite");
        var view = App.Resolve<InviteView>();
        Assert.True(App.Item(view, Strings.Ok).Enabled);
        App.Click(view, Strings.Ok);
        Assert.Same(App.Resolve<ProfileDialog>(), App.Top);
        // The sent invitation is written to the data file addressed to m15.
        Assert.Contains("<To>m15</To>", File.ReadAllText(App.Data));
        Assert.Empty(App.Messages);

        // m01 at distance 1 is already connected, so the invite is refused with a message.
        NavigatorService.Navigator.Navigate<ProfileController>(new Person { Id = "m01", Distance = 1 });
        App.Send("Invite");
        App.Click(view, Strings.Ok);
        Assert.Equal(new[] { "Anders Berg is already a connection." }, App.Messages);
    }
}
