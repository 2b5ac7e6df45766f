/*
 * Runs the TXTParser plugin: Awake turns each non-empty line of a .txtprs file in the plugins
 * folder into a card whose name is txtparser_ followed by the display name with its spaces
 * removed. The tests show that stats (attack/health) and costs (N blood, N bones, N energy) may
 * come in any order, that sigils match rulebook names regardless of letter case, and that unknown
 * sigils and Double Death are left out.
 */
using System.IO;
using System.Linq;
using BepInEx;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using Xunit;

public class TXTParserTests
{
    /// <summary>
    /// Takes the last match because the card list is static and keeps cards added by earlier tests
    /// under the same name.
    /// </summary>
    static CardInfo Card(string name) => CardManager.NewCards.Last(card => card.name == name);

    [Fact]
    public void AwakeMakesACardOfEachLineOfEachTxtprsFile()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The blank line must give no card, and a lone name gives a card with zeros for stats and
        // cost.
        File.WriteAllLines(Path.Combine(folder, "cards.txtprs"), new[] { "Porcupine, 2/3, 1 blood, Sharp Quills", "", "Big Hawk, 3 bones, 2/1, airborne, Nonsense Sigil", "Lone Name" });
        Paths.PluginPath = folder;

        new TXTParser.Plugin().Awake();

        CardInfo porcupine = Card("txtparser_Porcupine"), hawk = Card("txtparser_BigHawk"), lone = Card("txtparser_LoneName");
        Assert.Equal((2, 3, 1, 0, 0), (porcupine.baseAttack, porcupine.baseHealth, porcupine.bloodCost, porcupine.bonesCost, porcupine.energyCost));
        Assert.Equal(new[] { Ability.SharpQuills }, porcupine.abilities);
        Assert.Equal(("Big Hawk", 2, 1, 0, 3), (hawk.displayedName, hawk.baseAttack, hawk.baseHealth, hawk.bloodCost, hawk.bonesCost));
        Assert.Equal(new[] { Ability.Airborne }, hawk.abilities);
        Assert.Equal((0, 0, 0), (lone.baseAttack, lone.baseHealth, lone.bloodCost));
        // The same guid and name give the same value that the plugin received, so this is the
        // appearance it added.
        CardAppearanceBehaviour.Appearance coloredPortrait = GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait");
        foreach (CardInfo card in new[] { porcupine, hawk, lone })
        {
            Assert.Equal((114, 94), (card.portrait.width, card.portrait.height));
            Assert.Equal(new[] { coloredPortrait }, card.appearanceBehaviour);
        }
    }

    [Fact]
    public void TXTParseTakesTheLastCostOfAKindAndDropsDoubleDeath()
    {
        // The one-argument TXTParse registers the card itself; when a cost is given twice, the
        // later value wins (2 blood, not 1).
        TXTParser.Plugin.TXTParse("Ghost, 1 blood, 2 blood, 4 energy, 1/1, Double Death, Sprinter");

        CardInfo ghost = Card("txtparser_Ghost");
        Assert.Equal((2, 4), (ghost.bloodCost, ghost.energyCost));
        Assert.Equal(new[] { Ability.Sprinter }, ghost.abilities);
    }
}
