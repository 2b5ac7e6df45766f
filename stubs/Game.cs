// Stand-in for the card game itself: only the members that the plugins call. The host plays the game's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Pixelplacement
{
    public class Singleton<T> where T : new()
    {
        static T instance;

        public static T Instance => instance ??= new T();
    }
}

namespace DiskCardGame
{
    public enum Emotion
    {
        Neutral
    }

    public class DialogueEvent
    {
        public enum Speaker
        {
            Single
        }
    }

    public class TextDisplayer : MonoBehaviour
    {
        public enum LetterAnimation
        {
            Jitter
        }

        public void ShowMessage(string message, Emotion emotion, LetterAnimation letterAnimation, DialogueEvent.Speaker speaker, object[] formatArgs)
        {
            Console.WriteLine(formatArgs == null ? message : string.Format(message, formatArgs));
        }

        /// <summary>
        /// The length and speed arguments are ignored: the message is printed and the coroutine
        /// ends at once, where the game shows it for a while and then clears it.
        /// </summary>
        public IEnumerator ShowThenClear(string message, float length, float speed, Emotion emotion, LetterAnimation letterAnimation, DialogueEvent.Speaker speaker, object[] formatArgs)
        {
            ShowMessage(message, emotion, letterAnimation, speaker, formatArgs);
            yield break;
        }
    }

    public class CuckooClock : MonoBehaviour
    {
        public int[] handPositions = new int[3];

        public bool HandsAtSolutionPositions(int[] positions) => handPositions.SequenceEqual(positions);

        // Plugins patch this method, so it must not be inlined into its callers.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TrySolvePuzzles()
        {
            Debug.Log("Clock hands at " + string.Join(", ", handPositions));
        }
    }

    public class CustomCoroutine : MonoBehaviour
    {
        public static CustomCoroutine Instance { get; } = new CustomCoroutine();

        public static void WaitOnConditionThenExecute(Func<bool> condition, Action action)
        {
            // Through the UnityEngine stub's StartCoroutine, the action runs at once if the
            // condition already holds, and an exception is thrown if not; in Unity a WaitUntil is
            // checked again each frame until it holds.
            Instance.StartCoroutine(WaitThenExecute(condition, action));
        }

        static IEnumerator WaitThenExecute(Func<bool> condition, Action action)
        {
            yield return new WaitUntil(condition);
            action();
        }
    }

    public static class CustomRandom
    {
        public static bool Bool() => UnityEngine.Random.Range(0, 2) == 0;
    }

    public enum Ability
    {
        None = 0,
        DoubleDeath,
        TouchOfDeath,
        Sprinter,
        Airborne,
        SharpQuills
    }

    public enum CardMetaCategory
    {
        ChoiceNode,
        TraderOffer
    }

    public class CardAppearanceBehaviour
    {
        public enum Appearance
        {
        }
    }

    public class AbilityInfo
    {
        public Ability ability;
        public string rulebookName;
    }

    public static class ScriptableObjectLoader<T>
    {
        // The game loads its tables from its resources; here the one table that the plugins read.
        public static List<T> AllData { get; } = new List<AbilityInfo>
        {
            new AbilityInfo { ability = Ability.DoubleDeath, rulebookName = "Double Death" },
            new AbilityInfo { ability = Ability.TouchOfDeath, rulebookName = "Touch of Death" },
            new AbilityInfo { ability = Ability.Sprinter, rulebookName = "Sprinter" },
            new AbilityInfo { ability = Ability.Airborne, rulebookName = "Airborne" },
            new AbilityInfo { ability = Ability.SharpQuills, rulebookName = "Sharp Quills" },
            new AbilityInfo { ability = (Ability)107, rulebookName = "Teleporter" },
        }.OfType<T>().ToList();
    }

    public class CardInfo
    {
        public string name;
        public string displayedName;
        public string description;
        public int baseAttack;
        public int baseHealth;
        public int bloodCost;
        public int bonesCost;
        public int energyCost;
        public List<Ability> abilities = new List<Ability>();
        public List<CardAppearanceBehaviour.Appearance> appearanceBehaviour = new List<CardAppearanceBehaviour.Appearance>();
        public List<CardMetaCategory> metaCategories = new List<CardMetaCategory>();
        public Texture2D portrait;
    }
}
