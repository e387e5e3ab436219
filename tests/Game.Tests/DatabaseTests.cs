/*
 * Checks the DAO layer against a database file: seeded Memory rows, Chip insert, lookup and
 * existence by conditions, a version upgrade that adds a table while keeping rows, and a bean
 * whose fields come partly from its base class. TestDb and NoteDb register each DAO with the
 * schema version its table starts at, and the tests reach the DAOs through GetDao.
 */
using System.Collections.Generic;
using Common.Application.DB.Dao;
using Common.System.Base.Data.DB;
using Common.System.Base.Data.DB.DB;
using Common.System.Base.Data.DB.Wrapper;
using Memory.entity;
using Xunit;

namespace Game.Tests
{
    public class DatabaseTests : FreshGame
    {
        // Memory table since version 1; the Chip table comes with version 2.
        private class TestDb : SuperDatabase
        {
            public TestDb(int version) : base("test.db", version)
            {
                registerDao<MemoryDao>(1);
                // ChipDao is registered only from version 2, so TestDb(1) has no Chip table and
                // opening TestDb(2) on the same file has to add it.
                if (version > 1) registerDao<ChipDao>(2);
            }
        }

        // A bean that extends a bean with public fields, as a table of its own.
        public class Note : Bean
        {
            public string text;
        }

        public class DatedNote : Note
        {
            public long day;
        }

        private class DatedNoteDao : BaseDao<DatedNote>
        {
            public DatedNoteDao(Database database) : base(database)
            {
            }

            /// <summary>
            /// The table is built from DatedNote, whose text field is inherited from Note.
            /// </summary>
            public override System.Type GetBeanClass() => typeof(DatedNote);
        }

        private class NoteDb : SuperDatabase
        {
            public NoteDb() : base("notes.db", 1)
            {
                registerDao<DatedNoteDao>(1);
            }
        }

        /// <summary>
        /// Values are passed as strings, so Where(3, 2) yields _pos = "3" and _groupId = "2", both
        /// compared with EQUAL_TO.
        /// </summary>
        private static List<ConditionPair> Where(int pos, long group) => new List<ConditionPair>
        {
            new ConditionPair("_pos", pos + "", Condition.EQUAL_TO),
            new ConditionPair("_groupId", group + "", Condition.EQUAL_TO)
        };

        [Fact]
        public void TablesFromPrivateFieldsInsertGetAndExist()
        {
            var db = new TestDb(2);
            var memories = db.GetDao<MemoryDao>().GetAllData();
            Assert.Equal(7, memories.Count);
            Assert.Equal(2, memories[1].Id);
            Assert.Equal(4, memories[1].AmountChips);
            Assert.StartsWith("resource://", memories[1].CoverPath);
            var chips = db.GetDao<ChipDao>();
            Assert.False(chips.Exist(Where(3, 2)));
            Assert.Equal(1, chips.Insert(new Chip(3, 2)));
            var chip = chips.GetItem("_id", 1);
            Assert.Equal((3, 2L), (chip.Pos, chip.GroupId));
            // Only one chip was inserted, so id 2 matches no row and GetItem gives null.
            Assert.Null(chips.GetItem("_id", 2));
            Assert.True(chips.Exist(Where(3, 2)));
            Assert.False(chips.Exist(Where(2, 2)));
        }

        [Fact]
        public void NewVersionAddsItsTablesAndKeepsTheRows()
        {
            Assert.Equal(7, new TestDb(1).GetDao<MemoryDao>().GetAllData().Count);
            var db = new TestDb(2);
            Assert.Empty(db.GetDao<ChipDao>().GetAllData());
            Assert.Equal(7, db.GetDao<MemoryDao>().GetAllData().Count);
            // SQLite reports user_version as a 64-bit integer, hence 2L; it reads 2 after the file
            // first built at version 1 in this test is reopened at version 2.
            using var command = db.CreateCommand("PRAGMA user_version");
            Assert.Equal(2L, command.ExecuteScalar());
        }

        [Fact]
        public void ABeanTakesTheFieldsOfTheBeanItExtendsOnce()
        {
            var notes = new NoteDb().GetDao<DatedNoteDao>();
            // DatedNote adds day on top of Note's text; both values read back unchanged, which
            // shows each column exists in the table just once.
            Assert.Equal(1, notes.Insert(new DatedNote {text = "rain", day = 3}));
            var note = notes.GetItem("_id", 1);
            Assert.Equal(("rain", 3L), (note.text, note.day));
        }
    }
}
