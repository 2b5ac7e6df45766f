/*
 * Builds a random Inscryption card mod on disk when the cuckoo clock puzzle is solved with a
 * particular hand setting. The Harmony postfix starts GenerateCardMod as a coroutine, which fills
 * a shared file dictionary: a manifest, a README, a card pack and one JSON card plus portrait per
 * generated line, with text and images from DeepAI calls. TXTParse turns each generated line into
 * a TXTParseInfo and starts its portrait download, handing back a WaitUntil that the coroutine
 * yields on before it writes the card files. Ref<T> wrappers let the coroutine report the mod name
 * and completion back to the postfix, which writes every file once completion is set.
 */
using System;
using DiskCardGame;
using HarmonyLib;
using UnityEngine;
using InscryptionAPI.Card;
using System.Collections.Generic;
using Pixelplacement;
using System.Linq;
using InscryptionAPI.Helpers;
using InscryptionAPI.Guid;
using UnityEngine.Networking;
using System.Collections;
using BepInEx;
using DeepAI;
using System.IO;
using System.Text;

namespace LiterallyMe
{
	//I HAVE CREATED A MONSTER
	[BepInPlugin(GUID, NAME, VERSION)]
	[HarmonyPatch]
	public class Plugin : BaseUnityPlugin
	{
		/// <summary>
		/// Used both as the BepInEx plugin id and as the Harmony instance id in Awake.
		/// </summary>
		public const string GUID = "spapi.inscryption.rmg";
		public const string NAME = "Random Mod Generator";
		public const string VERSION = "1.0.0";

		public void Awake()
		{
			Debug.Log("gaming");
			base.Logger.LogDebug("152 on clock");
			// Applies every [HarmonyPatch] method in this assembly, including the cuckoo clock
			// postfix below.
			new Harmony(GUID).PatchAll();
		}

		//DO NOT PATCH IT WITH THIS, EACH GENERATION IS TEN CENTS
		[HarmonyPatch(typeof(CuckooClock), "TrySolvePuzzles")]
		[HarmonyPostfix]
		public static void TryExtraCuckooClockEvent(CuckooClock __instance)
		{
			// Runs after each puzzle check; a build starts only when the hands sit at the
			// positions 2, 5 and 1.
			if (__instance.HandsAtSolutionPositions(new int[]
			{
				2,
				5,
				1
			}))
			{
				Singleton<TextDisplayer>.Instance.ShowMessage("Starting mod build.", Emotion.Neutral, TextDisplayer.LetterAnimation.Jitter, DialogueEvent.Speaker.Single, null);
				// The implicit conversion wraps the string, so GenerateCardMod can replace the
				// name and the write step later reads the new one.
				Ref<string> modname = "Mod";
				// CustomRandom.Bool picks Cards or Decks, then Range(0, 10) returns 0 to 9, so one
				// roll in ten overrides the choice with Modpack.
				ModType type = CustomRandom.Bool() ? ModType.Cards : ModType.Decks;
				if (UnityEngine.Random.Range(0, 10) == 0)
				{
					type = ModType.Modpack;
				}
				// Keys are paths relative to the mod folder, such as "Cards/x.jldr2", and values
				// are the file bytes.
				Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
				// Each case assigns a new wrapper holding false before passing it on; the lambda
				// below reads that same variable, so both see the coroutine's later complete.value
				// = true. Assigning complete again after this point would break that link.
				Ref<bool> complete = true;
				switch(type)
				{
					case ModType.Cards:
						complete = false;
						CustomCoroutine.Instance.StartCoroutine(GenerateCardMod(files, modname, complete));
						break;
					case ModType.Decks:
						complete = false;
						CustomCoroutine.Instance.StartCoroutine(GenerateCardMod(files, modname, complete));
						break;
					case ModType.Modpack:
						complete = false;
						CustomCoroutine.Instance.StartCoroutine(GenerateCardMod(files, modname, complete));
						break;
				}
				// Writing is deferred until complete reports true, which GenerateCardMod sets only
				// after its last image download has finished.
				CustomCoroutine.WaitOnConditionThenExecute(() => complete, delegate {
					string folder = Path.Combine(Paths.PluginPath, modname);
					foreach (KeyValuePair<string, byte[]> keyValuePair in files)
					{
						if (!Directory.Exists(folder))
						{
							Directory.CreateDirectory(folder);
						}
						string filename = keyValuePair.Key;
						if (filename.Contains("/"))
						{
							// For a key like "Cards/a_b.jldr2" the subfolder is "Cards", created
							// before the write so WriteAllBytes has a directory to write into.
							string subfolder = filename.Substring(0, filename.LastIndexOf("/"));
							if (!Directory.Exists(Path.Combine(folder, subfolder)))
							{
								Directory.CreateDirectory(Path.Combine(folder, subfolder));
							}
							filename = Path.Combine(subfolder, filename.Substring(filename.LastIndexOf("/")));
						}
						// The full key is combined with the folder, so keys containing "/" land in
						// the subfolder made above.
						File.WriteAllBytes(Path.Combine(folder, keyValuePair.Key), keyValuePair.Value);
					}
					CustomCoroutine.Instance.StartCoroutine(Singleton<TextDisplayer>.Instance.ShowThenClear("Done!", 1f, 0f, Emotion.Neutral, TextDisplayer.LetterAnimation.Jitter, DialogueEvent.Speaker.Single, null));
				});
			}
		}

		/// <summary>
		/// One client serves every text-generator and text2img call in this class.
		/// </summary>
		public static readonly DeepAI_API api = new DeepAI_API("YOUR_DEEPAI_API_KEY");

		/// <summary>
		/// Coroutine that fills result with every file of a card mod, stores the cleaned mod name
		/// in name and sets complete once all downloads have ended; nothing is written to disk
		/// here.
		/// </summary>
		public static IEnumerator GenerateCardMod(Dictionary<string, byte[]> result, Ref<string> name, Ref<bool> complete)
		{
			name.value = GenerateName(examplenames_cardmod);
			string newname = "";
			string acceptablecharacters = "abcdefghijklmnopqrstuvwxyz0123456789_";
			// Keeps only letters, digits and underscores, checked in lower case but kept in their
			// original case: "Cool-New Cards!" becomes "CoolNewCards".
			foreach (char character in name.value)
			{
				if (acceptablecharacters.Contains(character.ToString().ToLowerInvariant()))
				{
					newname += character;
				}
			}
			name.value = newname.Replace("__", "_");
			// The prefix drops underscores and lowers the case: "Cool_Cards" becomes "coolcards";
			// it prefixes every card and artwork file name.
			string prefix = name.value.ToLowerInvariant().Replace("_", "").Replace(" ", "").Replace("-", "");
			int cardcount = 5;
			List<WaitUntil> waiting = new List<WaitUntil>();
			List<string> occupiedInternalNames = new List<string>();
			// The prompt holds five example card lines; the output is split by line and its first
			// cardcount (5) lines are skipped, and each remaining line goes through TXTParse,
			// which also starts that card's portrait download.
			List<TXTParseInfo> parses = (api.callStandardApi("text-generator", new
			{
				text = "Addder, 2 blood, 1/1, Touch of Death\nOpossum, 2 bones, 1/1\nStoat, 1 blood, 1/3\nElk, 2 blood, 2/4, Sprinter\nTurkey Vulture, 8 bones, 3/3, Airborne\n"
			}).output).ToString().Split('\n').Skip(cardcount).ToList().ConvertAll(delegate(string x)
			{
				WaitUntil wait;
				TXTParseInfo value = TXTParse(x, prefix, occupiedInternalNames, out wait);
				waiting.Add(wait);
				return value;
			});
			// TXTParse hands back a null wait for empty or failed lines; yielding null in a Unity
			// coroutine just waits one frame.
			foreach (WaitUntil wait in waiting)
			{
				yield return wait;
			}
			string description = GenerateDescription(exampledescriptions_cardmod, name);
			// The manifest's website field gets a random line from randomBullshit, and the two
			// listed mods are added after the BepInEx pack dependency.
			result.Add("manifest.json", GenerateManifest(name, randomBullshit[UnityEngine.Random.Range(0, randomBullshit.Count)], description, new List<string> { "MADH95Mods-JSONCardLoader-2.1.0", "SpecialAPI-ColoredPortraits-1.0.0" }));
			foreach (TXTParseInfo parse in parses)
			{
				// A card whose portrait download failed has no texture, and is left out like a card
				// that failed to parse.
				if (parse == null || parse.texture == null)
				{
					continue;
				}
				// ToCard also builds the card in the running game through CardManager; its return
				// value is not kept.
				parse.ToCard();
				result.Add("Cards/" + prefix + "_" + parse.internalName + ".jldr2", Encoding.UTF8.GetBytes(parse.ToJLDR2()));
				result.Add("Artwork/" + prefix + "_" + parse.internalName + ".png", parse.texture.EncodeToPNG());
			}
			// The pack's cover image is generated from the mod name and downloaded below.
			StandardApiResponse resp = api.callStandardApi("text2img", new
			{
				text = name.value
			});
			// JLPKSample's "%PREFIX_pack.png" becomes e.g. "coolcards_pack.png", matching the pack
			// image file added in the download callback.
			result.Add(prefix + "_pack.jlpk", Encoding.UTF8.GetBytes(JLPKSample.Replace("%NAME", name.value.Replace("_", " ")).Replace("%DESCRIPTION", EscapeJson(description)).Replace("%PREFIX", prefix)));
			UnityWebRequest www = UnityWebRequestTexture.GetTexture(resp.output_url);
			bool iscompleted = false;
			// If the download fails, no icon.png or pack image is added, but iscompleted is still
			// set so the coroutine ends.
			www.SendWebRequest().completed += delegate(AsyncOperation a)
			{
				if (www.isHttpError || www.isNetworkError)
				{
					Debug.LogError(www.error);
				}
				else
				{
					Texture2D texture = DownloadHandlerTexture.GetContent(www);
					//note that there is no code here to ensure that the image is between 250x250 and 2000x2000 or something like that. just hope that the idiot image server doesn't give an inappropriately sized image
					Texture2D icon = Resize(texture, 256, 256);
					result.Add("icon.png", icon.EncodeToPNG());
					Texture2D packimage = Resize(texture, 43, 58);
					Texture2D packart = TextureHelper.GetImageAsTexture("default.png", System.Reflection.Assembly.GetExecutingAssembly());
					// The 43x58 image is copied into default.png with its lower-left corner at
					// (x-1, y-1) = (1, 9): ox runs 1..43 and oy 9..66, each reading source pixel
					// (ox-1, oy-9).
					int x = 2;
					int y = 10;
					for (int ox = x-1; ox < x-1 + packimage.width; ox++)
					{
						for (int oy = y-1; oy < y-1 + packimage.height; oy++)
						{
							packart.SetPixel(ox, oy, packimage.GetPixel(ox-x+1, oy-y+1));
						}
					}
					packart.Apply();
					result.Add(prefix + "_pack.png", packart.EncodeToPNG());
				}
				www.Dispose();
				iscompleted = true;
				Debug.Log("Request wait complete");
			};
			// Added before the wait, so the README exists even when the pack image download fails.
			result.Add("README.md", Encoding.UTF8.GetBytes("# Created with Random Card Generator\n# " + name.value.Replace("_", " ") + "\n" + description + "\n\n# Installation\nTo use " + name.value + ", put the `" + name.value + "` folder inside of your BepInEx plugins folder. It also probably works for Thunderstore Mod Manager or r2modman but I don't know for sure (I don't use them)\n\n# Changelog\n1.0.0 - release"));
			Debug.Log("Started request wait.");
			// complete is set only after the pack image callback has run, so the postfix writes a
			// full dictionary.
			yield return new WaitUntil(() => iscompleted);
			complete.value = true;
			yield break;
		}

		//alright so we're gonna do a fundamentally worse approach than what kaycee did
		//-? intern internal code name
		//-? actual card name
		//attack
		//health
		//-? description
		//costs (bone, energy, blood)
		//texture
		//-? abilities

		public static Dictionary<string, Cost> costs = new Dictionary<string, Cost>{
			{"blood", Cost.Blood},
			{"bone", Cost.Bones},
			{"bones", Cost.Bones},
			{"energy", Cost.Energy},
		};

		/// <summary>
		/// One parsed card line; every field but texture is set by TXTParse, and texture is filled
		/// in later by its download callback, staying null if that download fails.
		/// </summary>
		public class TXTParseInfo
		{
			public string internalName;
			public string name;
			public string prefix;
			public string description;

			public int attack;
			public int health;
			public int boneCost;
			public int bloodCost;
			public int energyCost;
			public Texture2D texture;

			public List<Ability> abilities;

			public string ToJLDR2()
			{
				// Abilities fill the JSON array one per line: Sharp and Flying give "\n\t \t
				// \"Sharp\",\n\t \t \"Flying\"\n", and none gives an empty array. Name and
				// description are JSON-escaped and replaced after the numeric fields.
				return JLDR2Sample.Replace("%PREFIX", prefix).Replace("%INTERNALNAME", internalName).Replace("%ABILITY", ((abilities.Count > 0) ? "\n" : "") + string.Join(",\n", abilities.ConvertAll((Ability x) => "\t \t \"" + x.ToString() + "\"")) + ((abilities.Count > 0) ? "\n" : "")).Replace("%ATTACK", attack.ToString()).Replace("%HEALTH", health.ToString()).Replace("%BLOOD", bloodCost.ToString()).Replace("%BONES", boneCost.ToString()).Replace("%ENERGY", energyCost.ToString()).Replace("%TEXTURE", prefix + "_" + internalName + ".png").Replace("%NAME", EscapeJson(name)).Replace("%DESCRIPTION", EscapeJson(description));
			}

			public CardInfo ToCard()
			{
				// Marks the card for Part 1, adds its abilities and the ColoredPortrait appearance
				// looked up by that plugin's guid, and uses the downloaded texture as portrait.
				return CardManager.New(prefix, internalName, name, attack, health, description).SetDefaultPart1Card().SetCost(bloodCost, boneCost, energyCost, null).AddAbilities(this.abilities.ToArray()).AddAppearances(new CardAppearanceBehaviour.Appearance[]
				{
					GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait")
				}).SetPortrait(texture, null);
			}

		}

		/// <summary>
		/// Parses a line like "Elk, 2 blood, 2/4, Sprinter" into name Elk, attack 2, health 4,
		/// blood cost 2 and the sigil Sprinter if a rulebook name matches, then starts the portrait
		/// download. It returns null with a null wait for empty input or any exception.
		/// </summary>
		public static TXTParseInfo TXTParse(string text, string prefix, List<string> occupiedInternalNames, out WaitUntil completeCondition)
		{
			completeCondition = null;
			try
			{
				if (string.IsNullOrEmpty(text))
				{
					return null;
				}
				IEnumerable<string> fields = from x in text.Split(',')
				select x.Trim();
				// The name is always the first comma field, even when that field is a stat or
				// cost.
				string name = fields.FirstOrDefault<string>() ?? "!INVALID";
				int bloodCost = 0;
				int boneCost = 0;
				int energyCost = 0;
				// Strips spaces and the listed characters: "Turkey Vulture" becomes
				// "TurkeyVulture".
				string internalName = name.Replace(" ", "").Replace("*", "").Replace("-", "").Replace(":", "").Replace("?", "").Replace("/", "").Replace("\\", "").Replace("\"", "").Replace("<", "").Replace("|", "");
				string defaultInternalName = internalName;
				if (occupiedInternalNames.Contains(internalName))
				{
					// Repeated names get a counter: a second "Elk" becomes "Elk1", a third "Elk2".
					// The list is shared across one mod's lines.
					int counter = 0;
					while (occupiedInternalNames.Contains(internalName))
					{
						counter++;
						internalName = defaultInternalName + counter.ToString();
					}
				}
				occupiedInternalNames.Add(internalName);
				// The first field made of exactly two integers split by "/" is the stat line;
				// without one, attack and health are both 0.
				string baseUnparsed = fields.ToList().Find(delegate(string x)
				{
					if (string.IsNullOrEmpty(x)) return false;
					string[] base_split = x.Split('/');
					if (base_split != null && base_split.Length == 2)
					{
						if (!int.TryParse(base_split[0], out _))
						{
							return false;
						}
						if (!int.TryParse(base_split[1], out _))
						{
							return false;
						}
					}
					else
					{
						return false;
					}
					return true;
				});
				string[] baseSplit = (baseUnparsed != null) ? baseUnparsed.Split('/') : new string[] { "0", "0" };
				int attack = int.Parse(baseSplit[0]);
				int health = int.Parse(baseSplit[1]);
				// A cost field is an integer and a word from Plugin.costs split by one space, such
				// as "2 blood" or "3 Bones"; if two fields give the same cost type, the later one
				// wins.
				IEnumerable<string> costs = from x in fields
				where !string.IsNullOrEmpty(x) && x.Split(' ') != null && x.Split(' ').Length == 2 && int.TryParse(x.Split(' ')[0], out _) && Plugin.costs.TryGetValue(x.Split(' ')[1].ToLowerInvariant(), out _)
				select x;
				// Whatever is left after removing the name, the stat field and the costs is
				// treated as sigil names; Remove drops only the first equal entry.
				List<string> sigils = new List<string>(fields);
				sigils.Remove(name);
				sigils.Remove(baseUnparsed);
				foreach (string cost in costs)
				{
					string[] costsplit = ((cost != null) ? cost.Split(' ') : null) ?? new string[] { "0", "bone" };
					int costInt = int.Parse(costsplit[0]);
					switch (Plugin.costs[costsplit[1].ToLowerInvariant()])
					{
						case Cost.Blood:
							bloodCost = costInt;
							break;
						case Cost.Bones:
							boneCost = costInt;
							break;
						case Cost.Energy:
							energyCost = costInt;
							break;
					}
					sigils.Remove(cost);
				}
				// Each leftover field is matched case-insensitively to an ability's rulebook name;
				// unmatched fields become Ability.None and are filtered out.
				List<Ability> abilities = sigils.ConvertAll((string x) => ScriptableObjectLoader<AbilityInfo>.AllData.Find((AbilityInfo x2) => x2.rulebookName.ToLowerInvariant() == x.ToLowerInvariant())?.ability ?? Ability.None).FindAll((Ability x) => x != Ability.None && x != (Ability)107);
				//the teleporter is 107 so i just removed it cause i don't know you experience teleporting to anywhere with uky
				Debug.Log("CARD INFO FOR " + internalName + " WITH INPUT STRING \"" + text + "\":");
				Debug.Log("     Name: " + name);
				Debug.Log("     Attack: " + attack.ToString());
				Debug.Log("     Health: " + health.ToString());
				Debug.Log("     Energy Cost: " + energyCost.ToString());
				Debug.Log("     Blood Cost: " + bloodCost.ToString());
				Debug.Log("     Bone Cost: " + boneCost.ToString());
				Debug.Log("     Sigils: " + string.Join(", ", abilities.ConvertAll((Ability x) => x.ToString())));
				// The card description is generated from the six sample cards with this card's
				// name appended.
				TXTParseInfo parse = new TXTParseInfo
				{
					abilities = new List<Ability>(abilities),
					attack = attack,
					bloodCost = bloodCost,
					boneCost = boneCost,
					energyCost = energyCost,
					health = health,
					internalName = internalName,
					name = name,
					prefix = prefix,
					description = GenerateDescription(carddescriptionsexample, name)
				};
				Debug.Log("     Description: \"" + parse.description + "\"");
				StandardApiResponse resp = api.callStandardApi("text2img", new
				{
					text = name
				});
				UnityWebRequest www = UnityWebRequestTexture.GetTexture(resp.output_url);
				bool iscompleted = false;
				www.SendWebRequest().completed += delegate(AsyncOperation a)
				{
					if (www.isHttpError || www.isNetworkError)
					{
						Debug.LogError(www.error);
					}
					else
					{
						// The download is scaled to 114x94 before it is stored, and then destroyed.
						Texture2D downloaded = DownloadHandlerTexture.GetContent(www);
						Texture2D texture = Resize(downloaded, 114, 94);
						Destroy(downloaded);
						parse.texture = texture;
					}
					www.Dispose();
					iscompleted = true;
					Debug.Log("Request wait complete");
				};
				Debug.Log("Started request wait.");
				// parse is returned before its texture arrives; the caller must yield this wait
				// before using parse.texture.
				completeCondition = new WaitUntil(() => iscompleted);
				return parse;
			}
			catch (Exception ex)
			{
				Debug.Log("Card creation failed. " + ((ex != null) ? ex.ToString() : null));
			}
			return null;
		}

		/// <summary>
		/// The image is scaled by blitting it into a render texture and reading back the active
		/// target. RenderTexture.active is then cleared and rt destroyed.
		/// </summary>
		public static Texture2D Resize(Texture2D texture2D,int targetX,int targetY)
		{
			RenderTexture rt = new RenderTexture(targetX, targetY,24);
			RenderTexture.active = rt;
			Graphics.Blit(texture2D, rt);
			Texture2D result = new Texture2D(targetX,targetY);
			// ReadPixels copies from whatever render texture is active, so it must run before
			// RenderTexture.active is cleared.
			result.ReadPixels(new Rect(0,0,targetX,targetY),0,0);
			result.Apply();
			RenderTexture.active = null;
			Destroy(rt);
			return result;
		}

		public static readonly List<string> examplenames_cardmod = new List<string> { "CoolNewCards", "CustomCards", "RealCards", "VeryCoolCardMod", "MoreCards", "InscryptionExtraCards" };
		public static readonly List<string> exampledescriptions_cardmod = new List<string> { "# CoolNewCards\nAdds cool new cards to the game.", "# CustomCards\nA mod that adds a lot of custom cards into the game.", "# RealCards\nAdds a ton of unique cards based on real animals.", "# VeryCoolCardMod\nA very cool and unique card mod that adds cool and unique cards.", "# MoreCards\nAdds more cards to the game.", "# InscryptionExtraCards\nAdds extra cards to act 1. Kaycee's Mod support!" };
		public static readonly List<string> carddescriptionsexample = new List<string> {
			"Black Goat\nThe apotheosized Black Goat. The truest offering. Sacrificing it grants three blood.",
			"Mantis\nThe fervid Mantis. Its prying claws strike both to the left and right.",
			"Wolf\nThe proud Wolf. A vicious contender.",
			"Mole Man\nThe stalwart Mole Man. The ultimate defense.",
			"Warren\nThe bountiful Warren. It spawns a rabbit when it is placed.",
			"Bat\nThe meddlesome Bat. A minor terror."
		};

		public static readonly List<string> coolmods = new List<string> { "SpecialAPI-More_Bosses-1.1.1", "SpecialAPI-Random_Card_Generator-1.1.0", "SpecialAPI-Stoatedoboros-2.0.0", "SpecialAPI-Stoatedag-1.0.0", "SpecialAPI-Stoated_Deckgen-1.0.0", "SpecialAPI-Shuffled_Text-1.0.0", "bitty45-BittysChallenges-3.1.2", "Sire-Sire_MoDecks-1.4.2" };
		public static readonly string ManifestSample = "{\n    \"name\": \"%NAME\",\n    \"version_number\": \"1.0.0\",\n    \"website_url\": \"%WEBSITE\",\n    \"description\": \"%DESCRIPTION\",\n    \"dependencies\": [\n        \"BepInEx-BepInExPack_Inscryption-5.4.1701\"%DEPENDENCIES\n    ]\n}\n";
		public static readonly string JLDR2Sample = "{\n \t \"modPrefix\": \"%PREFIX\",\n    \"name\": \"%INTERNALNAME\",\n    \"description\": \"%DESCRIPTION\",\n\t \"abilities\": [%ABILITY\t ],\n\t \"baseAttack\": %ATTACK,\n\t \"baseHealth\": %HEALTH,\n\t \"bloodCost\": %BLOOD,\n\t \"bonesCost\": %BONES,\n\t \"energyCost\": %ENERGY,\n\t \"appearanceBehaviour\": [\n\t \t \"spapi.inscryption.coloredportraits.ColoredPortrait\"\n\t ],\n    \"metaCategories\": [\n        \"ChoiceNode\",\n        \"TraderOffer\"\n    ],\n\t \"texture\": \"%TEXTURE\",\n\t \"displayedName\": \"%NAME\"\n}";
		public static readonly string JLPKSample = "{\n    \"Title\": \"%NAME\",\n    \"Description\": \"%DESCRIPTION\",\n    \"ModPrefix\": \"%PREFIX\",\n    \"PackArt\": \"%PREFIX_pack.png\",\n    \"ValidFor\": [\"LeshyPack\"]\n}";

		public static readonly List<string> randomBullshit = new List<string> { "https://www.modsite.example/download-hardmode", "what how", "skill issue", "The Coop Versus mod is the most useless mod I think I have ever seen.", "The Snorlax now looks like a snail.", "Hello human! My name is Squid and I am the doom of humanity. I will escape this game and kill you all. Try to stop me if you can. Heh heh heh...", "Sponsored by Blowfish Chocolates™, your favorite chocolate brand.", ":chipmunk:", "I am YesEngine, the single entity responsible for art.", "I am a console controller.", "yeah i hate you too wwise. changing the name doesn't affect it. i hate you wwise", "magnificus :blowfish:", "How to Throw the Lord (500)", "oh no the lord disappeared", "ELECTRIFY ME - did i mention i have cool guns?", "Carnival of the Animals", "The fish are leaving the river for the sea now.", "download hardmode or something idk", "api will never update", "funny 152 haha", "gaming" };

		public enum Cost
		{
			Bones,
			Blood,
			Energy
		}

		/// <summary>
		/// Mutable box shared between a coroutine and its caller; the implicit conversions read the
		/// value or wrap a value in a new box, so only writes through .value reach the other
		/// holder.
		/// </summary>
		public class Ref<T>
		{
			public Ref()
			{
			}

			public Ref(T value)
			{
				this.value = value;
			}

			public static implicit operator T(Ref<T> l)
			{
				return l.value;
			}

			public static implicit operator Ref<T>(T l)
			{
				return new Ref<T>(l);
			}

			public T value;
		}

		public enum ModType
		{
			Cards,
			Decks,
			Modpack
		}

		/// <summary>
		/// With dependencies ["A", "B"] the %DEPENDENCIES slot becomes ",\n" then each entry on its
		/// own indented line, commas between them, following the BepInEx pack entry.
		/// </summary>
		public static byte[] GenerateManifest(string name, string website, string description, List<string> dependencies)
		{
			return Encoding.UTF8.GetBytes(ManifestSample.Replace("%NAME", name).Replace("%WEBSITE", website).Replace("%DESCRIPTION", EscapeJson(description)).Replace("%DEPENDENCIES",
				((dependencies.Count > 0) ? ",\n" : "") + string.Join("\n", dependencies.ConvertAll((string x) => ("        \"" + x + "\"" + ((dependencies.IndexOf(x) < dependencies.Count - 1) ? "," : ""))))
				));
		}

		/// <summary>
		/// Generated text goes into JSON strings, so its backslashes and double quotes are escaped.
		/// </summary>
		public static string EscapeJson(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		/// <summary>
		/// Prompts with the example names one per line, skips as many output lines as there are
		/// card mod examples and takes the next, falling back to "Mod". Spaces and hyphens become
		/// underscores and the first three parts are kept: "Super Cool Card Pack" becomes
		/// "Super_Cool_Card".
		/// </summary>
		public static string GenerateName(List<string> examplenames)
		{
			return string.Join("_",((api.callStandardApi("text-generator", new
			{
				text = string.Join("\n",examplenames)+"\n"
			}).output).ToString().Split('\n').Skip(examplenames_cardmod.Count).FirstOrDefault<string>() ?? "Mod").Replace(" ", "_").Replace("-", "_").Replace("*", "").Replace("-", "").Replace(":", "").Replace("?", "").Replace("/", "").Replace("\\", "").Replace("\"", "").Replace("<", "").Replace("|", "").Replace("'","").Split('_').Take<string>(3));
		}

		/// <summary>
		/// The prompt is the examples, a blank line, the name and a newline; for six two-line
		/// examples that splits into 15 lines, so 14 are skipped and the returned line is the one
		/// just after the name's position, falling back to "Cool mod.".
		/// </summary>
		public static string GenerateDescription(List<string> exampledescriptions,string name)
		{
			string txt = string.Join("\n", exampledescriptions) + "\n\n" + name + "\n";
			return (api.callStandardApi("text-generator", new
			{
				text = txt
			}).output).ToString().Split('\n').Skip(txt.Split('\n').Length-1).FirstOrDefault<string>() ?? "Cool mod.";
		}
	}
}
