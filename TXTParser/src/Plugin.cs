/*
 * Reads every *.txtprs file in the plugin folder at startup and turns each non-empty line into a
 * new card. A line is split on commas. The first field is the name, the first field shaped like
 * "2/3" gives attack and health, fields like "1 blood" set costs, and every other field is looked
 * up as a sigil name. After the card is registered, a DeepAI text2img call with the card name
 * supplies an image URL, and that image becomes the portrait once its download completes.
 */
using BepInEx;
using DeepAI;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

namespace TXTParser
{
    [BepInPlugin(GUID, NAME, VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        public const string GUID = "norrivia.inscryption.txtparser";
        public const string NAME = "TXTParser";
        public const string VERSION = "1.0.0";
        public const string PREFIX = "txtparser";
        public static readonly DeepAI_API api = new DeepAI_API("YOUR_DEEPAI_API_KEY");

        public enum Cost
        {
            Bones, Blood, Energy
        }

        /// <summary>
        /// Keys are lowercase because the unit word is lowercased before lookup, so "Bones" and
        /// "BONE" also match, both as Bones.
        /// </summary>
        public static Dictionary<string, Cost> costs = new()
        {
            { "blood", Cost.Blood },
            { "bone", Cost.Bones },
            { "bones", Cost.Bones },
            { "energy", Cost.Energy },
        };

        public void Awake()
        {
            // Harmony patches are applied before any card is parsed.
            new Harmony(GUID).PatchAll();
            // Only the top level of the plugin folder is searched, not subfolders.
            foreach (string filename in Directory.GetFiles(Paths.PluginPath, "*.txtprs"))
            {
                if (File.Exists(filename))
                {
                    var lines = File.ReadAllLines(filename);
                    foreach (string line in lines)
                    {
                        // TXTParse catches its own exceptions, so a bad line is logged and the
                        // following lines are still parsed.
                        TXTParse(line);
                    }
                }
            }
        }

        public static void TXTParse(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }
                IEnumerable<string> commaSeparated = text.Split(',').Select(x => x.Trim());
                string name = commaSeparated.FirstOrDefault() ?? "!INVALID";
                int bloodCost = 0;
                int boneCost = 0;
                int energyCost = 0;
                // Spaces are stripped for the internal name, so "Stoat King" becomes "StoatKing",
                // registered under PREFIX.
                string internalName = name.Replace(" ", "");
                // Takes the first field that splits on '/' into exactly two integers, so in
                // "Stoat, 1/2, 1 blood" it picks "1/2".
                string stats = commaSeparated.ToList().Find(x =>
                {
                    if (string.IsNullOrEmpty(x))
                    {
                        return false;
                    }
                    string[] split = x.Split('/');
                    if (split == null || split.Length != 2 || !int.TryParse(split[0], out var _) || !int.TryParse(split[1], out var _))
                    {
                        return false;
                    }
                    return true;
                });
                // With no stats field the card gets 0 attack and 0 health.
                string[] statsArray = stats?.Split('/') ?? new string[] { "0", "0" };
                int attack = int.Parse(statsArray[0]);
                int health = int.Parse(statsArray[1]);
                // A cost field is a number, one space, then a unit from the costs table, such as
                // "3 bones". If a unit appears twice, the later field overwrites the earlier value
                // in the loop below.
                IEnumerable<string> costsFound = commaSeparated.Where(x =>
                {
                    if (string.IsNullOrEmpty(x))
                    {
                        return false;
                    }
                    string[] split = x.Split(' ');
                    if (split == null || split.Length != 2 || !int.TryParse(split[0], out var _) || !costs.TryGetValue(split[1].ToLowerInvariant(), out _))
                    {
                        return false;
                    }
                    return true;
                });
                // Starts from all fields and removes the name, the stats field and each cost
                // field, each by first occurrence. For "Stoat, 1/2, 1 blood, Sprinter" only
                // "Sprinter" is left to be read as a sigil.
                List<string> toReduce = new(commaSeparated);
                toReduce.Remove(name);
                toReduce.Remove(stats);
                foreach (string costItem in costsFound)
                {
                    string[] split = costItem?.Split(' ') ?? new string[] { "0", "bone" };
                    int cost = int.Parse(split[0]);
                    switch (costs[split[1].ToLowerInvariant()])
                    {
                        case Cost.Blood:
                            bloodCost = cost;
                            break;
                        case Cost.Bones:
                            boneCost = cost;
                            break;
                        case Cost.Energy:
                            energyCost = cost;
                            break;
                    }
                    toReduce.Remove(costItem);
                }
                // Names are matched to rulebookName without regard to case. A name with no match
                // maps to None, and None is filtered out along with DoubleDeath.
                List<Ability> abilities = toReduce.ConvertAll(x => ScriptableObjectLoader<AbilityInfo>.AllData.Find(x2 => x2.rulebookName.ToLowerInvariant() == x.ToLowerInvariant())?.ability ?? Ability.None).FindAll(x => x != Ability.None && x != Ability.DoubleDeath);
                Debug.Log($"CARD INFO FOR {internalName} WITH INPUT STRING \"{text}\":");
                Debug.Log($"     Name: {name}");
                Debug.Log($"     Attack: {attack}");
                Debug.Log($"     Health: {health}");
                Debug.Log($"     Energy Cost: {energyCost}");
                Debug.Log($"     Blood Cost: {bloodCost}");
                Debug.Log($"     Bone Cost: {boneCost}");
                Debug.Log($"     Sigils: {string.Join(", ", abilities.ConvertAll(x => x.ToString()))}");
                // The colored-portrait appearance is resolved through GuidManager from another
                // plugin's GUID and enum name.
                CardInfo card = CardManager.New(PREFIX, internalName, name, attack, health)
                    .SetDefaultPart1Card()
                    .SetCost(bloodCost, boneCost, energyCost)
                    .AddAbilities(abilities.ToArray())
                    .AddAppearances(GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait"));
                StandardApiResponse response = api.callStandardApi("text2img", new { text = name });
                // The texture request goes to the output_url returned by the text2img call.
                UnityWebRequest www = UnityWebRequestTexture.GetTexture(response.output_url);
                // The handler runs later, after TXTParse has returned, so the catch below does not
                // cover it. The card has no portrait until the download finishes.
                www.SendWebRequest().completed += a =>
                {
                    if (www.isHttpError || www.isNetworkError)
                    {
                        Debug.LogError(www.error);
                    }
                    else
                    {
                        // The downloaded image is scaled to 114x94 before it is set as the card's
                        // portrait, and then destroyed.
                        Texture2D downloaded = DownloadHandlerTexture.GetContent(www);
                        Texture2D tex = Resize(downloaded, 114, 94);
                        Destroy(downloaded);
                        card?.SetPortrait(tex);
                    }
                    // The request is disposed on both the error and the success path.
                    www.Dispose();
                };
            }
            catch (Exception ex)
            {
                Debug.Log($"Card creation failed. {ex}");
            }
        }

        /// <summary>
        /// Scales on the GPU: the source is blitted into a temporary render texture, then read back
        /// into a new readable texture. The source texture is left unchanged, and the caller owns
        /// the result.
        /// </summary>
        public static Texture2D Resize(Texture2D texture2D, int targetX, int targetY)
        {
            var rt = new RenderTexture(targetX, targetY, 24);
            // ReadPixels copies from the active render texture, so rt must be made active before
            // the read and reset to null afterward.
            RenderTexture.active = rt;
            Graphics.Blit(texture2D, rt);
            var result = new Texture2D(targetX, targetY);
            result.ReadPixels(new Rect(0, 0, targetX, targetY), 0, 0);
            result.Apply();
            RenderTexture.active = null;
            Destroy(rt);
            return result;
        }
    }
}
