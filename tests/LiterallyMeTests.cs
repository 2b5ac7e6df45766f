using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BepInEx;
using BigGustave;
using DiskCardGame;
using InscryptionAPI.Card;
using LiterallyMe;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;
using Xunit;

public class LiterallyMeTests
{
    /// <summary>
    /// Reads the PNG header through BigGustave and gives the image's (width, height), so sizes are
    /// checked on the written files themselves.
    /// </summary>
    static (int, int) Size(string png)
    {
        Png image = Png.Open(File.ReadAllBytes(png));
        return (image.Width, image.Height);
    }

    [Fact]
    public void ClockAt251BuildsACardModIntoThePluginsFolder()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Paths.PluginPath = folder;
        new Plugin().Awake();

        // Any other hand positions must leave the plugins folder untouched.
        new CuckooClock { handPositions = new[] { 1, 2, 3 } }.TrySolvePuzzles();
        Assert.Empty(Directory.GetFileSystemEntries(folder));

        new CuckooClock { handPositions = new[] { 2, 5, 1 } }.TrySolvePuzzles();

        // Exactly one new mod folder; Single fails on none or on more than one.
        string mod = Assert.Single(Directory.GetDirectories(folder));
        JToken manifest = JToken.Parse(File.ReadAllText(Path.Combine(mod, "manifest.json")));
        Assert.Equal(3, manifest["dependencies"].Count());
        Assert.True(File.Exists(Path.Combine(mod, "README.md")));
        // The prefix comes from the single *_pack.jlpk file and is used both to find the pack
        // image and to match each card's modPrefix.
        string prefix = (string)JToken.Parse(File.ReadAllText(Directory.GetFiles(mod, "*_pack.jlpk").Single()))["ModPrefix"];
        Assert.Equal((44, 67), Size(Path.Combine(mod, prefix + "_pack.png")));
        Assert.Equal((256, 256), Size(Path.Combine(mod, "icon.png")));
        string[] cards = Directory.GetFiles(Path.Combine(mod, "Cards"), "*.jldr2");
        Assert.Equal(5, cards.Length);
        Assert.Equal(5, Directory.GetFiles(Path.Combine(mod, "Artwork")).Length);
        foreach (string card in cards)
        {
            string name = Path.GetFileNameWithoutExtension(card);
            Assert.Equal(prefix, (string)JToken.Parse(File.ReadAllText(card))["modPrefix"]);
            Assert.Equal((114, 94), Size(Path.Combine(mod, "Artwork", name + ".png")));
            // Each card file's name must equal the name of exactly one registered card, and that
            // card's portrait must have the same size as the written artwork.
            CardInfo info = CardManager.NewCards.Single(c => c.name == name);
            Assert.Equal((114, 94), (info.portrait.width, info.portrait.height));
        }

        // A fresh, empty folder, so the offline run's mod is the only folder in it.
        Paths.PluginPath = Directory.CreateTempSubdirectory().FullName;
        UnityWebRequest.Offline = true;
        // The finally block resets the static Offline flag even if the call throws; otherwise
        // later tests would see every request fail too.
        try
        {
            new CuckooClock { handPositions = new[] { 2, 5, 1 } }.TrySolvePuzzles();
        }
        finally
        {
            UnityWebRequest.Offline = false;
        }
        string offline = Assert.Single(Directory.GetDirectories(Paths.PluginPath));
        Assert.True(File.Exists(Path.Combine(offline, "manifest.json")));
        // With the requests failing, no card files are written, but the manifest still is.
        Assert.False(Directory.Exists(Path.Combine(offline, "Cards")));
    }

    [Fact]
    public void TXTParseCountsUpDuplicateNamesAndDropsAbility107()
    {
        List<string> occupied = new List<string>();

        // All three calls share one occupied list, which is what makes the repeated name Stoat
        // come back as Stoat1 and then Stoat2.
        string[] names = Enumerable.Range(0, 3).Select(i => Plugin.TXTParse("Stoat, 1/3", "p", occupied, out _).internalName).ToArray();
        // Teleporter is the table's entry with ability value 107; it is dropped, and Airborne
        // after it is kept.
        Plugin.TXTParseInfo teleporting = Plugin.TXTParse("Bat, 1/1, Teleporter, Airborne", "p", occupied, out _);

        Assert.Equal(new[] { "Stoat", "Stoat1", "Stoat2" }, names);
        Assert.Equal(new[] { Ability.Airborne }, teleporting.abilities);
    }

    [Fact]
    public void ToJLDR2KeepsQuotesAndBackslashesOfTheName()
    {
        // The C# literal gives the name The "Big\Small" Stoat, so the parsed JSON shows whether
        // the quotes and the backslash were escaped.
        Plugin.TXTParseInfo card = Plugin.TXTParse("The \"Big\\Small\" Stoat, 1/3", "p", new List<string>(), out _);

        JToken json = JToken.Parse(card.ToJLDR2());

        Assert.Equal("The \"Big\\Small\" Stoat", (string)json["displayedName"]);
        Assert.Equal(card.description, (string)json["description"]);
    }

    [Theory]
    [InlineData("")]
    [InlineData("A-One-1.0.0")]
    [InlineData("A-One-1.0.0,B-Two-2.0.0,C-Three-3.0.0")]
    public void GenerateManifestListsEachDependencyAfterTheLoader(string dependencies)
    {
        // RemoveEmptyEntries makes the empty case an empty list, so the zero-dependency manifest
        // is tested too.
        List<string> list = dependencies.Split(',', System.StringSplitOptions.RemoveEmptyEntries).ToList();

        JToken manifest = JToken.Parse(Encoding.UTF8.GetString(Plugin.GenerateManifest("Mod", "site", "A \"cool\" mod.", list)));

        // The first dependency is left out of the check; the rest must be the given list in the
        // same order.
        Assert.Equal(list, manifest["dependencies"].Values<string>().Skip(1));
        Assert.Equal("A \"cool\" mod.", (string)manifest["description"]);
    }
}
