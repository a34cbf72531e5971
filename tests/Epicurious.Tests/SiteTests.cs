/*
 * Runs end-to-end tests against the running site over HTTP. Site deletes the database file, starts
 * the application through a shell script on a free loopback port, waits for it to answer and kills
 * it on disposal. One Site instance is shared by every test in SiteTests, so all tests see one
 * database and each signs up under its own user name. The helpers post forms, return the final URL
 * together with the page body, and pull ids out of pages with regexes.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Epicurious.Tests;

public class Site : IDisposable
{
    public readonly string Address;
    readonly Process process;

    public Site()
    {
        // Going up five levels from the test binaries (bin, configuration and framework folders,
        // the test project, then tests) reaches the repository root.
        var root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
        // Removing the database file makes each run start from an empty store; File.Delete does
        // not throw when the file is absent.
        File.Delete(root + "/src/Epicurious/App_Data/epicurious.db");
        // Binding to port 0 lets the OS choose a free port, and the listener is stopped right away
        // so the site can take that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
        listener.Stop();
        Address = "http://localhost:" + port;
        process = Process.Start("bash", new[] { root + "/start.sh", port });
        // Polls up to 120 times, sleeping 500 ms after each failed try (about a minute), and stops
        // at the first success status. Connection failures arrive as AggregateException from
        // .Result and are swallowed. If the site never answers, the constructor still returns and
        // the tests fail on their own requests.
        for (var i = 0; i < 120; i++, Thread.Sleep(500))
            try { if (new HttpClient().GetAsync(Address).Result.IsSuccessStatusCode) break; }
            catch (AggregateException) { }
    }

    public void Dispose()
    {
        // Killing the whole process tree also stops the server that the bash script launched, not
        // just the shell.
        process.Kill(true);
    }
}

public class SiteTests(Site site) : IClassFixture<Site>
{
    /// <summary>
    /// Each form leaves its title field last and empty so a test can append the title. The user
    /// form and the admin form use different field names.
    /// </summary>
    const string Recipe = "int=I&recipeUnit=2&servingQuantity=4&ActiveTime=5m&TotalTime=9m&Name=Leek&Quantity=3&ingredU=g&recipetitle=";
    const string AdminRecipe = "int=I&unit=2&sq=4&ActiveTime=5m&TotalTime=9m&name=Leek&quant=3&unit2=g&title=";
    /// <summary>
    /// The final n field carries the new user name; UserEditsProfile signs in with it afterwards.
    /// </summary>
    const string Profile = "firstname=F&lastname=L&e=e&contact=9876543210&address=A&city=C&n=";

    /// <summary>
    /// Each client keeps its own cookies, so a fresh Client() is anonymous. The tests use one to
    /// show that unauthenticated requests are redirected or ignored.
    /// </summary>
    HttpClient Client() => new(new HttpClientHandler { CookieContainer = new() }) { BaseAddress = new(site.Address) };

    static async Task<string> Go(HttpClient client, string url, string form = null)
    {
        var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
        // HttpClient follows redirects, so the prefix is the URL where the request ended up. For
        // example, a sign-in that lands on myprofile returns "/Home/myprofile <html…", and the
        // trailing space in the assertions pins the exact path.
        return response.RequestMessage.RequestUri.PathAndQuery + " " + await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Returns the first capture group of the first match, or an empty string when nothing matches.
    /// </summary>
    static string Id(string page, string pattern) => Regex.Match(page, pattern).Groups[1].Value;

    /// <summary>
    /// Signs up with password "pw" and the given role, then signs in. The returned client carries
    /// the session cookie; neither response is checked.
    /// </summary>
    async Task<HttpClient> SignedIn(string name, string role)
    {
        var client = Client();
        await Go(client, "/Home/Signupp", "fname=F&lname=L&pwd=pw&email=e&contact=5&address=A&city=C&role=" + role + "&uname=" + name);
        await Go(client, "/Home/Signin", "pwd=pw&uname=" + name);
        return client;
    }

    [Fact]
    public async Task SignUpThenSignInLandsOnMyprofile()
    {
        var client = Client();
        await Go(client, "/Home/Signupp", "fname=Ann&lname=Lee&uname=ann&pwd=secret&email=a@b&contact=9876543210&address=A&city=Rome&role=u");
        Assert.StartsWith("/Home/myprofile ", await Go(client, "/Home/Signin", "uname=ann&pwd=secret"));
    }

    [Fact]
    public async Task AdminSignInLandsOnAdminHomeWhichOtherwiseSendsToLogin()
    {
        Assert.StartsWith("/Home/login", await Go(Client(), "/Admin/AdminIndex"));
        Assert.Contains("<h1>Admin", await Go(await SignedIn("chef", "a"), "/Admin/AdminIndex"));
    }

    [Fact]
    public async Task WrongPasswordOrUnknownRoleGoesBackToLogin()
    {
        // The account exists with role "x", so the first sign-in fails because of the role even
        // though the password is right.
        await SignedIn("odd", "x");
        Assert.StartsWith("/Home/login", await Go(Client(), "/Home/Signin", "uname=odd&pwd=pw"));
        Assert.StartsWith("/Home/login", await Go(Client(), "/Home/Signin", "uname=odd&pwd=wrong"));
    }

    [Fact]
    public async Task LogoutEndsTheSession()
    {
        var client = await SignedIn("leo", "u");
        Assert.StartsWith("/ ", await Go(client, "/Home/Logout"));
        // After logout, a profile page no longer renders and the request is redirected to
        // myprofile.
        Assert.StartsWith("/Home/myprofile", await Go(client, "/Home/generalinfo/1"));
    }

    [Fact]
    public async Task ApiAnswersJsonNotFound()
    {
        Assert.Contains("{\"Message\":\"No HTTP resource was found", await Go(Client(), "/api/x"));
    }

    [Fact]
    public async Task UserAddsARecipe()
    {
        var client = await SignedIn("cook", "u");
        await Go(client, "/Home/addrecp", Recipe + "Soup");
        // The same post from an anonymous client must not create a recipe, which is why "Junk"
        // must be absent from the owner's list.
        await Go(Client(), "/Home/addrecp", Recipe + "Junk");
        var page = await Go(client, "/Home/Myrecipe");
        // The list shows the title, then the comma-separated fields in form order, then the
        // ingredient name, quantity and unit.
        Assert.Contains("Soup: I, 2, 4, 5m, 9m, Leek 3 g", page);
        Assert.DoesNotContain("Junk", page);
    }

    [Fact]
    public async Task UserUpdatesARecipe()
    {
        var client = await SignedIn("cook2", "u");
        await Go(client, "/Home/addrecp", Recipe + "Stew");
        // The id is taken from the link whose text is exactly the recipe title.
        var id = Id(await Go(client, "/Home/updateConfirm"), "(\\d+)\">Stew<");
        Assert.Contains("value=\"Stew\"", await Go(client, "/Home/Updaterecipe/" + id));
        await Go(client, "/Home/UpdateRecipeNow/" + id, Recipe.Replace("Leek", "Bean") + "Ragout");
        await Go(Client(), "/Home/UpdateRecipeNow/" + id, Recipe + "Junk");
        Assert.Contains("Ragout: I, 2, 4, 5m, 9m, Bean 3 g", await Go(client, "/Home/Myrecipe"));
    }

    [Fact]
    public async Task UserDeletesARecipe()
    {
        var client = await SignedIn("cook3", "u");
        await Go(client, "/Home/addrecp", Recipe + "Gruel");
        var id = Id(await Go(client, "/Home/Delrecipe"), "(\\d+)\">Gruel<");
        // An anonymous delete leaves the recipe in place; only the owner's delete removes it.
        await Go(Client(), "/Home/deleterecipe/" + id);
        Assert.Contains("Gruel", await Go(client, "/Home/Myrecipe"));
        await Go(client, "/Home/deleterecipe/" + id);
        Assert.DoesNotContain("Gruel", await Go(client, "/Home/Myrecipe"));
    }

    [Fact]
    public async Task UserEditsProfile()
    {
        var client = await SignedIn("old", "u");
        var id = Id(await Go(client, "/Home/Myprofile"), "generalinfo/(\\d+)");
        Assert.Contains("value=\"old\"", await Go(client, "/Home/generalinfo/" + id));
        await Go(client, "/Home/UpdateProfileNow/" + id, Profile + "new");
        await Go(Client(), "/Home/UpdateProfileNow/" + id, Profile + "junk");
        Assert.StartsWith("/Home/myprofile ", await Go(Client(), "/Home/Signin", "uname=new&pwd=pw"));
    }

    [Fact]
    public async Task AdminAddsARecipe()
    {
        var client = await SignedIn("chef2", "a");
        await Go(client, "/Admin/addrecp", AdminRecipe + "Pie");
        await Go(Client(), "/Admin/addrecp", AdminRecipe + "Junk");
        var page = await Go(client, "/Admin/Admindel");
        Assert.Contains(">Pie<", page);
        Assert.DoesNotContain("Junk", page);
    }

    [Fact]
    public async Task AdminUpdatesARecipe()
    {
        var client = await SignedIn("chef3", "a");
        await Go(client, "/Admin/addrecp", AdminRecipe + "Tart");
        var id = Id(await Go(client, "/Admin/updateConfirm"), "(\\d+)\">Tart<");
        // The admin update posts the user recipe field names, and the edit page then shows the new
        // ingredient "Pear".
        await Go(client, "/Admin/UpdateRecipe/" + id, Recipe.Replace("Leek", "Pear") + "Flan");
        await Go(Client(), "/Admin/UpdateRecipe/" + id, Recipe + "Junk");
        Assert.Contains("value=\"Pear\"", await Go(client, "/Admin/Adminupdate/" + id));
    }

    [Fact]
    public async Task AdminDeletesARecipe()
    {
        var client = await SignedIn("chef4", "a");
        await Go(client, "/Admin/addrecp", AdminRecipe + "Crumble");
        var id = Id(await Go(client, "/Admin/Admindel"), "(\\d+)\">Crumble<");
        await Go(Client(), "/Admin/DeleteItem/" + id);
        Assert.Contains("Crumble", await Go(client, "/Admin/Admindel"));
        await Go(client, "/Admin/DeleteItem/" + id);
        Assert.DoesNotContain("Crumble", await Go(client, "/Admin/Admindel"));
    }

    [Fact]
    public async Task AdminEditsOwnProfile()
    {
        var client = await SignedIn("boss", "a");
        var id = Id(await Go(client, "/Admin/AdminIndex"), "AdminProf/(\\d+)");
        Assert.StartsWith("/Home/login", await Go(Client(), "/Admin/AdminProf/" + id));
        Assert.Contains("value=\"boss\"", await Go(client, "/Admin/AdminProf/" + id));
        await Go(client, "/Admin/UpdateProfileNow2/" + id, Profile + "chief");
        await Go(Client(), "/Admin/UpdateProfileNow2/" + id, Profile + "junk");
        // An admin sign-in lands on the lower-case "/admin/adminIndex" path, unlike the user
        // redirect.
        Assert.StartsWith("/admin/adminIndex ", await Go(Client(), "/Home/Signin", "uname=chief&pwd=pw"));
    }

    [Fact]
    public async Task SitePagesOpen()
    {
        // Every listed page is requested anonymously and must contain an h1 heading.
        foreach (var page in "Home/Settings Home/Changepassword Home/Review Home/Forgotpass Home/View1 Admin/Index Admin/AdminChangePass Admin/Adminsearch Admin/pages_calendar Admin/pages_social Admin/pages_timeline PublicUser/Index PublicUser/Calendar PublicUser/Chefs PublicUser/Contacts PublicUser/Courses PublicUser/Recipes PublicUser/Videos".Split(' '))
            Assert.Contains("<h1>", await Go(Client(), "/" + page));
    }
}
