/*
 * Checks the on-screen keyboards: which view model each layout maps to, and how the highlight
 * moves between keys. Each key is a Cursor linked to its four neighbours, and Cursors maps key
 * names to those Cursor objects, so the tests follow the links outward from DefaultKey. Turning on
 * IsInputFileName must cut the αβγ key out of those links while leaving every other key reachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdaVo;
using ObdaVo.Core.Interfaces;
using ObdaVo.Models;
using ObdaVo.ViewModels.KeyboardViewModels;
using Xunit;

namespace Tests
{
    public class KeyboardLayoutTests
    {
        [Theory]
        [InlineData(EnumManager.KeyboardType.LowerCase, typeof(LowerCaseKeyboardViewModel))]
        [InlineData(EnumManager.KeyboardType.UpperCase, typeof(UpperCaseKeyboardViewModel))]
        [InlineData(EnumManager.KeyboardType.GreekAlphabet, typeof(GreekAlphabetKeyboardViewModel))]
        public void EachLayoutNamesItsViewModel(EnumManager.KeyboardType keyboard, Type expected)
        {
            Assert.Equal(expected, EnumManager.GetKeyboardViewModelType(keyboard));
        }

        /// <summary>
        /// From the default key, each arrow reaches its neighbour: left, right, up, down.
        /// </summary>
        [Theory]
        [InlineData(typeof(LowerCaseKeyboardViewModel), "1", "Right", "2", "αβγ", "q")]
        [InlineData(typeof(UpperCaseKeyboardViewModel), "!", "Right", "@", "αβγ", "Q")]
        [InlineData(typeof(GreekAlphabetKeyboardViewModel), "1", "Right", "2", "abc", "ABC")]
        public void HighlightMovesInAllFourDirections(Type layout, string start, string left, string right, string up, string down)
        {
            Cursor key = Create(layout).DefaultKey;

            Assert.Equal(start, key.Key);
            // In the Greek layout the up and down neighbours are the abc and ABC keys, while the
            // Latin layouts have αβγ above and a letter below.
            Assert.Equal(new[] { left, right, up, down }, new[] { key.Left.Key, key.Right.Key, key.Up.Key, key.Down.Key });
        }

        /// <summary>
        /// The top-left key wraps left and up to the bottom row, and Done wraps right and down
        /// back to the top.
        /// </summary>
        [Theory]
        [InlineData(typeof(LowerCaseKeyboardViewModel))]
        [InlineData(typeof(UpperCaseKeyboardViewModel))]
        [InlineData(typeof(GreekAlphabetKeyboardViewModel))]
        public void HighlightWrapsAtTheEdges(Type layout)
        {
            var cursors = Create(layout).Cursors;

            // Assert.Same checks identity, so each link must be the very Cursor object stored in
            // Cursors, not an equal copy.
            Assert.Same(cursors["Done2"], cursors["Left"].Left);
            Assert.Same(cursors["Done1"], cursors["Left"].Up);
            Assert.Same(cursors["Left"], cursors["Done1"].Right);
            Assert.Same(cursors["Right"], cursors["Done2"].Down);
        }

        [Theory]
        [InlineData(typeof(LowerCaseKeyboardViewModel))]
        [InlineData(typeof(UpperCaseKeyboardViewModel))]
        [InlineData(typeof(GreekAlphabetKeyboardViewModel))]
        public void FileNameModeNeverReachesTheGreekKey(Type layout)
        {
            IKeyboardViewModel keyboard = Create(layout);
            keyboard.IsInputFileName = true;

            // Only keys whose names start with αβγ may drop out: with one such key among n keys,
            // exactly n − 1 must still be reachable.
            Assert.Equal(keyboard.Cursors.Count - keyboard.Cursors.Keys.Count(k => k.StartsWith("αβγ")), Reachable(keyboard.DefaultKey).Count);
            Assert.DoesNotContain(Reachable(keyboard.DefaultKey), c => c.Key == "αβγ");
        }

        [Fact]
        public void OutsideFileNameModeTheGreekKeyIsReachable()
        {
            // The test relies on a new keyboard starting outside file-name mode.
            IKeyboardViewModel keyboard = new LowerCaseKeyboardViewModel();

            Assert.Contains(Reachable(keyboard.DefaultKey), c => c.Key == "αβγ");
        }

        private static IKeyboardViewModel Create(Type layout)
        {
            // Activator needs a public parameterless constructor on each layout type.
            return (IKeyboardViewModel)Activator.CreateInstance(layout);
        }

        /// <summary>
        /// Every key the highlight can reach with the four arrows.
        /// </summary>
        private static HashSet<Cursor> Reachable(Cursor start)
        {
            // The start key is marked seen before the search begins, so a link leading back to it
            // is never queued again.
            var seen = new HashSet<Cursor> { start };
            var queue = new Queue<Cursor>(seen);
            while (queue.Count > 0)
            {
                var key = queue.Dequeue();
                foreach (var next in new[] { key.Left, key.Right, key.Up, key.Down })
                {
                    // Add returns false for a key already seen, so each key is queued once and the
                    // search ends even though the links form cycles.
                    if (seen.Add(next))
                    {
                        queue.Enqueue(next);
                    }
                }
            }
            return seen;
        }
    }
}
