/*
 * Unit checks of Dublist's doubly linked list, PubBase's splitting, searching, server-field
 * parsing and input validation, and a StringDES round trip. The list tests walk the list both
 * ways, so a broken next or prev link shows up as well as a wrong count.
 */
using System;
using FensaNia;
using Xunit;

namespace CIR.Tests
{
    public class DublistTests
    {
        /// <summary>
        /// Forward follows next from head, and Backward follows prev from tail. Both stop at null.
        /// </summary>
        private static int[] Forward(Dublist<int> list)
        {
            var result = new System.Collections.Generic.List<int>();
            for (var node = list.head; node != null; node = node.next)
            {
                result.Add(node.data);
            }
            return result.ToArray();
        }

        private static int[] Backward(Dublist<int> list)
        {
            var result = new System.Collections.Generic.List<int>();
            for (var node = list.tail; node != null; node = node.prev)
            {
                result.Add(node.data);
            }
            return result.ToArray();
        }

        [Fact]
        public void AddInsertDeleteAndClearKeepLinksAndCount()
        {
            var list = new Dublist<int>();
            list.AddTail(1);
            list.AddTail(3);
            list.AddHead(0);
            Assert.Equal(new[] { 0, 1, 3 }, Forward(list));
            Assert.Equal(new[] { 3, 1, 0 }, Backward(list));
            Assert.Equal(3, list.count);

            // Inserting after the second node puts 2 between 1 and 3, and both walks must agree.
            list.InsertAfter(list.head.next, 2);
            Assert.Equal(new[] { 0, 1, 2, 3 }, Forward(list));
            Assert.Equal(new[] { 3, 2, 1, 0 }, Backward(list));

            // Delete returns the data of the node it removed.
            Assert.Equal(2, list.Delete(list.head.next.next));
            Assert.Equal(new[] { 0, 1, 3 }, Forward(list));
            Assert.Equal(new[] { 3, 1, 0 }, Backward(list));
            Assert.Equal(3, list.count);

            list.Clear();
            Assert.Null(list.head);
            Assert.Null(list.tail);
            Assert.Equal(0, list.count);
        }

        [Fact]
        public void DeleteOfForeignNodeChangesNothing()
        {
            var list = new Dublist<int>();
            list.AddTail(1);
            var other = new Dublist<int>();
            var foreign = other.AddTail(9);
            // A node from another list returns 0, and neither list's count changes.
            Assert.Equal(0, list.Delete(foreign));
            Assert.Equal(1, list.count);
            Assert.Equal(1, other.count);
        }
    }

    public class PubBaseTests
    {
        [Fact]
        public void GetValueSplitsOneBasedWithCharOrPattern()
        {
            // Fields are counted from 1. Index 0, an index past the end, and an empty field
            // between two separators all give null.
            Assert.Equal("b", PubBase.base_GetValue("a|b|c", '|', 2));
            Assert.Null(PubBase.base_GetValue("a|b|c", '|', 4));
            Assert.Null(PubBase.base_GetValue("a|b|c", '|', 0));
            Assert.Equal("c", PubBase.base_GetValue("a" + PubBase.SplitString1 + "b" + PubBase.SplitString1 + "c", PubBase.SplitString1, 3));
            Assert.Null(PubBase.base_GetValue("a,,c", ",", 2));
        }

        [Fact]
        public void GetCharPosFindsNthOccurrence()
        {
            // When the count exceeds the occurrences, the last position found is returned, so
            // asking for the 5th dot in a.b.c gives 3. With no occurrence the result is -1.
            Assert.Equal(3, PubBase.base_GetCharPos("a.b.c", '.', 2));
            Assert.Equal(3, PubBase.base_GetCharPos("a.b.c", '.', 5));
            Assert.Equal(-1, PubBase.base_GetCharPos("abc", '.', 1));
        }

        [Fact]
        public void SvrBooleanAndDateTimeParseServerFields()
        {
            // The server writes "0" for True and "1" for False.
            Assert.Equal(ECtlBool.True, PubBase.base_GetSvrBoolean("0"));
            Assert.Equal(ECtlBool.False, PubBase.base_GetSvrBoolean("1"));

            DateTime dt;
            // Timestamps are yyyyMMddHHmmss. A short string returns false and leaves the out value
            // at default(DateTime).
            Assert.True(PubBase.base_GetSvrDateTime("20261213101530", out dt));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 15, 30), dt);
            Assert.False(PubBase.base_GetSvrDateTime("2026121", out dt));
            Assert.Equal(new DateTime(), dt);
            Assert.Equal(new DateTime(2026, 12, 13), PubBase.base_GetSvrDate("20261213"));
        }

        [Fact]
        public void ValidateUserInputAppliesKindRules()
        {
            // The second argument picks the rule. Kind 24 rejects an octet of 256, 25 rejects port
            // 65536, 30 accepts 23 but not 24, 15 rejects "1abc", and 0 accepts anything.
            Assert.True(PubBase.base_ValidateUserInput("127.0.0.1", 24));
            Assert.False(PubBase.base_ValidateUserInput("256.0.0.1", 24));
            Assert.True(PubBase.base_ValidateUserInput("18581", 25));
            Assert.False(PubBase.base_ValidateUserInput("65536", 25));
            Assert.True(PubBase.base_ValidateUserInput("23", 30));
            Assert.False(PubBase.base_ValidateUserInput("24", 30));
            Assert.False(PubBase.base_ValidateUserInput("1abc", 15));
            Assert.True(PubBase.base_ValidateUserInput("anything", 0));
        }
    }

    public class StringDESTests
    {
        [Fact]
        public void EncryptThenDecryptGivesBackTheText()
        {
            // Text with non-ASCII characters and a space must differ once encrypted and come back
            // unchanged after decryption.
            string secret = StringDES.EncryptString("口令 pass123");
            Assert.NotEqual("口令 pass123", secret);
            Assert.Equal("口令 pass123", StringDES.DecryptString(secret));
        }
    }
}
