// Small working replacement for the card API library: only the members that the plugins call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DiskCardGame;
using UnityEngine;

namespace InscryptionAPI.Card
{
    public static class CardManager
    {
        // The cards that plugins have added to the game.
        public static List<CardInfo> NewCards { get; } = new List<CardInfo>();

        public static CardInfo New(string modPrefix, string name, string displayName, int attack, int health, string description = null)
        {
            CardInfo card = new CardInfo
            {
                name = modPrefix + "_" + name,
                displayedName = displayName,
                baseAttack = attack,
                baseHealth = health,
                description = description
            };
            NewCards.Add(card);
            return card;
        }
    }

    public static class CardExtensions
    {
        public static CardInfo SetDefaultPart1Card(this CardInfo card)
        {
            card.metaCategories.AddRange(new[] { CardMetaCategory.ChoiceNode, CardMetaCategory.TraderOffer });
            return card;
        }

        // No caller gives gems, so the stand-in keeps none.
        public static CardInfo SetCost(this CardInfo card, int? bloodCost = null, int? bonesCost = null, int? energyCost = null, object gems = null)
        {
            card.bloodCost = bloodCost ?? card.bloodCost;
            card.bonesCost = bonesCost ?? card.bonesCost;
            card.energyCost = energyCost ?? card.energyCost;
            return card;
        }

        public static CardInfo AddAbilities(this CardInfo card, params Ability[] abilities)
        {
            card.abilities.AddRange(abilities);
            return card;
        }

        public static CardInfo AddAppearances(this CardInfo card, params CardAppearanceBehaviour.Appearance[] appearances)
        {
            card.appearanceBehaviour.AddRange(appearances);
            return card;
        }

        // No caller gives a filter; the stand-in draws nothing that one would change.
        public static CardInfo SetPortrait(this CardInfo card, Texture2D portrait, object filter = null)
        {
            // Keeps the texture as given, where the card API turns the portrait into a sprite for
            // the card.
            card.portrait = portrait;
            return card;
        }
    }
}

namespace InscryptionAPI.Guid
{
    public static class GuidManager
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        // Each (guid, name) gets its own value above the enum's own values, the same on every call.
        public static T GetEnumValue<T>(string guid, string name) where T : Enum
        {
            string key = typeof(T).FullName + "/" + guid + "." + name;
            if (!values.TryGetValue(key, out int value))
            {
                int highest = Enum.GetValues(typeof(T)).Cast<object>().Select(Convert.ToInt32).DefaultIfEmpty(0).Max();
                value = highest + 1 + values.Keys.Count(k => k.StartsWith(typeof(T).FullName + "/"));
                values[key] = value;
            }
            return (T)Enum.ToObject(typeof(T), value);
        }
    }
}

namespace InscryptionAPI.Helpers
{
    public static class TextureHelper
    {
        public static Texture2D GetImageAsTexture(string pathCplusFile, Assembly target)
        {
            string resource = target.GetManifestResourceNames().First(n => n.EndsWith(pathCplusFile));
            using Stream stream = target.GetManifestResourceStream(resource);
            using MemoryStream bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return Texture2D.DecodePNG(bytes.ToArray());
        }
    }
}
