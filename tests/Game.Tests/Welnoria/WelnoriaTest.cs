using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Welnoria;
using Welnoria.Stats;
using Xunit;

namespace Game.Tests.Welnoria
{
    /// <summary>Tests of 001_Welnoria: a fresh engine with one data library that the test fills as the editor would.</summary>
    public abstract class WelnoriaTest : EngineTest
    {
        protected readonly DataLibrary library;

        protected WelnoriaTest()
        {
            FailOnLoggedExceptions();
            library = ScriptableObject.CreateInstance<DataLibrary>();
        }

        /// <summary>An initial asset of the library.</summary>
        protected T Asset<T>(string title = null, Action<T> setup = null) where T : DataObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.title = title;
            setup?.Invoke(asset);
            library.AddInitialDataObject(asset);
            return asset;
        }

        /// <summary>A hero progression: 1000 XP at level 10, linear in between.</summary>
        protected StatsProgression Progression() => Asset<StatsProgression>("Hero", p =>
        {
            p.maxXP = 1000;
            p.maxLevel = 10;
            p.progressionCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        });

        protected static T Node<T>(Action<T> setup = null) where T : NodeData
        {
            var node = ScriptableObject.CreateInstance<T>();
            setup?.Invoke(node);
            return node;
        }

        /// <summary>Runs the first frame, in which the library makes its runtime clones.</summary>
        protected void StartGame() => Engine.Step();
    }
}
