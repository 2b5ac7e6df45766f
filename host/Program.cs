// The start: does the plugin loader's and the game's part. Loads both plugins from the folder PLUGINS,
// turns the cuckoo clock's hands when three positions are given, then lists the cards the game holds.
// dotnet run --project host -- PLUGINS [H1 H2 H3]
using System;
using System.Linq;
using BepInEx;
using DiskCardGame;
using InscryptionAPI.Card;

Paths.PluginPath = args[0];
new TXTParser.Plugin().Awake();
new LiterallyMe.Plugin().Awake();
if (args.Length >= 4)
{
    new CuckooClock { handPositions = args.Skip(1).Take(3).Select(int.Parse).ToArray() }.TrySolvePuzzles();
}
foreach (CardInfo card in CardManager.NewCards)
{
    string portrait = card.portrait == null ? "none" : card.portrait.width + "x" + card.portrait.height;
    Console.WriteLine($"{card.name} \"{card.displayedName}\" {card.baseAttack}/{card.baseHealth} blood {card.bloodCost} bones {card.bonesCost} energy {card.energyCost}"
        + $" sigils [{string.Join(", ", card.abilities)}] appearances [{string.Join(", ", card.appearanceBehaviour)}] portrait {portrait}");
}
