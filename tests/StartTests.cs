/*
 * Runs the example program end to end on a scripted list of typed commands, then checks each
 * command's output and the saved progress. Each step pairs the line typed with a piece of text its
 * output must contain; an empty piece accepts any output.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JalleTra;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game's start and the example that plays a level from typed lines.</summary>
    public class StartTests : EngineTest
    {
        [Fact]
        public void TheExamplePlaysTheLevelFromTypedLinesAndGivesBackItsProgressWhenLoadedAgain()
        {
            // The script clicks through a room, collects the key, pauses and resumes, reloads
            // Level1 and uses the key on the door. After quit, the host must be on Level2 with the
            // first level marked complete.
            var script = new[]
            {
                new[] { "click Right", "Sound: Tap the screen" },
                new[] { "click Settings", "Sound: Tap the screen" },
                new[] { "look", "You see: Left, Settings, Hint, Back, Music" },
                new[] { "click Back", "Sound: Tap the screen" },
                new[] { "look", "You see: Red, Blue, Left, Settings, Hint" },
                new[] { "click Red", "Hide & Deactivate: [Gameplay] Red" },
                new[] { "click Blue", "ACTION! Show: [Gameplay] Drawer" },
                new[] { "click Drawer", "ACTION! Add object to inventory: [Inventory] Key" },
                new[] { "wait 1", "" },
                new[] { "pause", "objects count = 4" },
                new[] { "resume", "" },
                new[] { "load Level1", "Loaded scene Level1" },
                new[] { "look", "You see: Key, Door, Right, Settings, Hint" },
                new[] { "click Right", "" },
                new[] { "look", "You see: Key, Drawer, Left, Settings, Hint" },
                new[] { "click Key", "" },
                new[] { "click Left", "" },
                new[] { "click Door", "ACTION! Remove object form inventory: [Inventory] Key" },
                new[] { "quit", "" },
            };
            var output = new StringWriter();

            // Only the first element of each step is fed in, joined by newlines, as if typed one
            // per line.
            Example.Program.Run(new StringReader(string.Join("\n", script.Select(step => step[0]))), output);

            // What each line printed: its echo, then the engine's log of its frame.
            var said = Regex.Split(output.ToString(), "^> ", RegexOptions.Multiline).Skip(1).ToArray();
            // Multiline makes ^ match at every line start, so the output splits at each "> "
            // prompt, and Skip(1) drops whatever came before the first prompt. Trace: "intro\n>
            // click Right\nSound…" gives "click Right\nSound…" as the first step's text.
            Assert.Equal(script.Length, said.Length);
            for (int i = 0; i < script.Length; i++)
            {
                Assert.StartsWith(script[i][0], said[i]);
                Assert.Contains(script[i][1], said[i]);
            }
            // No exception text may appear anywhere in the output, log lines included.
            Assert.DoesNotContain("Exception", output.ToString());
            Assert.Equal("Level2", Host.ActiveScene);
            Assert.Equal(LevelState.Level_Complete, PackConfigManager.Instance.GetFullLevelList()[0].CurrentLevelState);
        }
    }
}
