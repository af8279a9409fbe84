/*
 * Pins down text helpers of toplu_isler: Encode's unpacking of a closing date and its in-place
 * overwrite, and VeriFonksiyonlar's Turkish letter mapping and its one-based lookups over a fixed
 * three-entry type list.
 */
using System;
using toplu_isler;
using Xunit;

namespace Tests
{
    public class EncodeTests
    {
        [Fact]
        public void Sqlktc_DecodesThePackedClosingDate()
        {
            // ')' 'f' 'h' are 9, 70 and 72 above 32: 9 * 40000 + 70 * 200 + 72 = 374072 days.
            string atarihler = new string(' ', 45) + ")fh" + "  ";
            // The expected text comes from DateTime.ToString, so it follows the current culture in
            // the same way as the result.
            Assert.Equal(new DateTime(2024, 3, 5).ToString(), Encode.sqlktc(atarihler));
        }

        [Theory]
        [InlineData("kisa")]
        [InlineData("                                                  ")]
        public void Sqlktc_GivesEmptyForShortTextOrNoDate(string atarihler)
        {
            Assert.Equal("", Encode.sqlktc(atarihler));
        }

        [Fact]
        public void ReplaceData_WritesTheTextSoThatItEndsAtTheIndex()
        {
            // "XY" must end at index 5, so it starts at index 3 and overwrites "de" at indices 3
            // and 4; the length stays 10.
            Assert.Equal("abcXYfghij", Encode.ReplaceData("abcdefghij", "XY", 5));
        }
    }

    public class VeriFonksiyonlarTests
    {
        private readonly string[] turler = { "Derdest", "Hitam", "Aciz" };

        [Fact]
        public void Turkcekarakterecevir_MapsLatin1PositionsToTurkishLetters()
        {
            Assert.Equal("ŞşĞğİı", new VeriFonksiyonlar().turkcekarakterecevir("ÞþÐðÝý"));
        }

        [Fact]
        public void DosyaTuruGetirAndKodGetir_AreOneBased()
        {
            VeriFonksiyonlar vf = new VeriFonksiyonlar();
            Assert.Equal("Derdest", vf.DosyaTuruGetir(turler, 1));
            // The padded name still matches, and its position is counted from 1.
            Assert.Equal(2, vf.DosyaTuruKodGetir(turler, " Hitam "));
            // Index 0 is outside the one-based range, so the lookup throws.
            Assert.Throws<IndexOutOfRangeException>(() => vf.DosyaTuruGetir(turler, 0));
        }
    }
}
