/*
 * xUnit tests that pin down the behaviour of the Utilities helpers: splitting a file path, filling
 * "$" placeholders, checking for numeric text, and round-tripping a password through encryption
 * and a byte-to-text form.
 */
using Util;
using Xunit;

namespace OilLabData.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void SplitPathSeparatesFolderNameAndType()
        {
            Utilities.SplitPath("C:\\lab\\data\\run1.dat", out string path, out string nameType, out string name, out string type);
            Assert.Equal("C:\\lab\\data\\", path);
            Assert.Equal("run1.dat", nameType);
            Assert.Equal("run1", name);
            Assert.Equal("dat", type);

            // A name with no dot keeps the whole name in nameType but leaves both name and type
            // empty.
            Utilities.SplitPath("C:\\lab\\README", out path, out nameType, out name, out type);
            Assert.Equal("README", nameType);
            Assert.Equal("", name);
            Assert.Equal("", type);
        }

        [Fact]
        public void ReplaceTokensFillsEachDollarInTurn()
        {
            // Tokens are separated by "|" and fill the "$" marks left to right.
            Assert.Equal("Delete area North from Plant?", Utilities.ReplaceTokens("Delete area $ from $?", "North|Plant"));
            // A single token is reused for every remaining place holder.
            Assert.Equal("a-x-x", Utilities.ReplaceTokens("a-$-$", "x"));
        }

        [Fact]
        public void IsNumericAcceptsDigitsAndPointOnly()
        {
            Assert.True(Utilities.IsNumeric("12.5"));
            // Empty text, a minus sign or an exponent all count as not numeric.
            Assert.False(Utilities.IsNumeric(""));
            Assert.False(Utilities.IsNumeric("-3"));
            Assert.False(Utilities.IsNumeric("1e5"));
        }

        [Fact]
        public void PasswordRoundTripsThroughEncryptAndByteText()
        {
            byte[] cypher = Utilities.Encrypt("s3cret pass");
            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes("s3cret pass"), cypher);
            string text = Utilities.ByteArrayToString(cypher);
            // The text form ends with a trailing comma.
            Assert.EndsWith(",", text);
            // The text must parse back to the exact bytes before Decrypt can recover the password.
            byte[] back = Utilities.StringToByteArray(text);
            Assert.Equal(cypher, back);
            Assert.Equal("s3cret pass", Utilities.Decrypt(back));
        }
    }
}
