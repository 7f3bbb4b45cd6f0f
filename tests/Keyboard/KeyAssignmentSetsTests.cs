using System.Linq;
using JHVirtualKeyboard;
using Xunit;

namespace telviRo.Tests.Keyboard
{
    /// <summary>
    /// The keyboard's view models hold WPF types (Button, FontFamily), which do not load under
    /// Mono; the key assignments they are given do not, so they are tested here.
    /// </summary>
    public class KeyAssignmentSetsTests
    {
        [Fact]
        public void EnglishAssignsEachKeyOfTheWindowsButtonOrder()
        {
            KeyAssignment[] keys = KeyAssignmentSets.KeyAssignmentSet.For(WhichKeyboardLayout.English).KeyAssignments;

            // One per button of VirtualKeyboard.keyboardButtons: Oem3, 1..0, -, =, Q..P, [, ], \, A..L, ;, ', Z..M, ",", ".", /
            Assert.Equal(47, keys.Length);
            Assert.Equal(new[] { '`', '~' }, new[] { (char)keys[0].UnshiftedCodePoint, (char)keys[0].ShiftedCodePoint });
            Assert.Equal(new[] { '-', '_' }, new[] { (char)keys[11].UnshiftedCodePoint, (char)keys[11].ShiftedCodePoint });
            Assert.Equal(new[] { 'q', 'Q' }, new[] { (char)keys[13].UnshiftedCodePoint, (char)keys[13].ShiftedCodePoint });
            Assert.Equal(new[] { '\\', '|' }, new[] { (char)keys[25].UnshiftedCodePoint, (char)keys[25].ShiftedCodePoint });
            Assert.Equal(new[] { '.', '>' }, new[] { (char)keys[45].UnshiftedCodePoint, (char)keys[45].ShiftedCodePoint });
            Assert.Equal(new[] { '/', '?' }, new[] { (char)keys[46].UnshiftedCodePoint, (char)keys[46].ShiftedCodePoint });

            // Letters follow caps lock and show one glyph; every other key shows both.
            Assert.Equal("qwertyuiopasdfghjklzxcvbnm", new string(keys.Where(k => k.IsLetter).Select(k => (char)k.UnshiftedCodePoint).ToArray()));
            Assert.All(keys, k => Assert.NotEqual(k.IsLetter, k.IsToShowBothGlyphs));
        }
    }
}
