using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Tetris;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tetris.Tests
{
    /// <summary>
    /// A GameTetris made as Program.Main makes it, driven frame by frame. Keys go through SDL's
    /// event queue, which the game's platform reads before each frame. MonoGame cannot start its
    /// sound and display again in one process once a game is disposed, so every game stays open
    /// until the test run ends.
    /// </summary>
    public sealed class TetrisRun
    {
        static readonly System.Collections.Generic.List<GameTetris> games = new System.Collections.Generic.List<GameTetris>();

        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(byte[] sdlEvent);

        public static readonly string SaveRoot = Path.Combine(Path.GetTempPath(), "tetris-tests");

        public readonly GameTetris Game;
        readonly object platform;
        readonly MethodInfo pumpEvents;
        TimeSpan total;

        public TetrisRun(bool keepSavedScores = false)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
            if (!keepSavedScores && Directory.Exists(SaveRoot))
                Directory.Delete(SaveRoot, true);
            GameTetris.titleMenuState = TitleMenu._2D;
            Game = new GameTetris();
            games.Add(Game);
            platform = typeof(Game).GetField("Platform", Any).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", Any);
            Frames(1);
        }

        /// <summary>Whole frames: update and draw, as the game loop runs them.</summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                pumpEvents.Invoke(platform, null);
                Game.RunOneFrame();
            }
        }

        /// <summary>One update that lasts exactly the given game time, for the timing rules.</summary>
        public void Step(double milliseconds, int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                pumpEvents.Invoke(platform, null);
                TimeSpan elapsed = TimeSpan.FromMilliseconds(milliseconds);
                total += elapsed;
                typeof(GameTetris).GetMethod("Update", Any).Invoke(Game, new object[] { new GameTime(total, elapsed) });
            }
        }

        public void Key(Keys key, bool down)
        {
            int sym = key switch
            {
                Keys.Enter => 13, Keys.Escape => 27, Keys.Space => 32,
                Keys.Right => 0x4000004F, Keys.Left => 0x40000050, Keys.Down => 0x40000051, Keys.Up => 0x40000052,
                _ => 0x40000059 + (key - Keys.NumPad1),
            };
            byte[] sdlEvent = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(sym).CopyTo(sdlEvent, 20);
            Assert.Equal(1, SDL_PushEvent(sdlEvent));
        }

        /// <summary>Down for one frame, up for the next.</summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Key(key, true);
                Frames(1);
                Key(key, false);
                Frames(1);
            }
        }

        public T Get<T>(string field)
        {
            return (T)typeof(GameTetris).GetField(field, Any).GetValue(Game);
        }

        public void Set(string field, object value)
        {
            typeof(GameTetris).GetField(field, Any).SetValue(Game, value);
        }

        public string State
        {
            get { return Get<object>("gameState").ToString(); }
        }

        public UIString Ui
        {
            get { return Get<DrawGraphics>("drawGraphics").uiString; }
        }

        public Point3[] Blocks
        {
            get { return Get<Shape>("currentShape").Blocks.Select(b => new Point3(b.Position)).ToArray(); }
        }

        /// <summary>The cues of that name that the audio engine has started.</summary>
        public Cue[] Cues(string name)
        {
            object engine = Get<object>("audioEngine");
            var cues = (System.Collections.IEnumerable)engine.GetType().GetField("ActiveCues", Any).GetValue(engine);
            return cues.Cast<Cue>().Where(c => c.Name == name).ToArray();
        }
    }
}
