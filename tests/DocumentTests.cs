/*
 * Tests DAL_DOCUMENT against the database. xUnit builds a new instance for each test, so the
 * constructor runs before each one: it sets user 707 as the entering user and deletes that user's
 * documents, so every test starts clean.
 */
using System;
using DAL;
using MODEL;
using Xunit;

namespace Tests
{
    public class DocumentTests
    {
        public DocumentTests()
        {
            Db.Use();
            DAL_GENERAL.Entered_user = new USER { usr_id = 707 };
            Db.Scalar("DELETE FROM DOCUMENT WHERE Entery_user = 707");
        }

        [Fact]
        public void Add_update_get_and_delete_a_document()
        {
            int id = DAL.DAL_DOCUMENT.DOCUMENT_ADD(new DOCUMENT { DOC_NUMBER = 5, DOC_CODE = "D-5", DOC_TYPE_NAME = "Invoice", IS_ACTIVE = true });
            Assert.True(id > 0);
            DOCUMENT got = DAL.DAL_DOCUMENT.DOCUMENT_GET_BY_ID(id);
            Assert.Equal(id, got.DOC_ID);
            Assert.Equal("D-5", got.DOC_CODE);
            Assert.Equal("Invoice", got.DOC_TYPE_NAME);
            Assert.True(got.IS_ACTIVE);
            // The test never sets ENTERY_DATE, so the add has to fill it; only a gap of under an
            // hour from now is required.
            Assert.True((DateTime.Now - got.ENTERY_DATE).Duration() < TimeSpan.FromHours(1));

            got.DOC_CODE = "D-6"; got.IS_ACTIVE = false;
            Assert.True(DAL.DAL_DOCUMENT.DOCUMENT_UPDATE(got));
            got = DAL.DAL_DOCUMENT.DOCUMENT_GET_BY_ID(id);
            Assert.Equal("D-6", got.DOC_CODE);
            Assert.Equal(5, got.DOC_NUMBER);
            Assert.False(got.IS_ACTIVE);

            Assert.True(DAL.DAL_DOCUMENT.DOCUMENT_DELETE(id));
            // A deleted id reads back as an empty DOCUMENT with DOC_ID 0, not as null.
            Assert.Equal(0, DAL.DAL_DOCUMENT.DOCUMENT_GET_BY_ID(id).DOC_ID);
        }

        [Fact]
        public void Reading_an_id_that_does_not_exist_gives_an_empty_document()
        {
            DOCUMENT got = DAL.DAL_DOCUMENT.DOCUMENT_GET_BY_ID(-42);
            Assert.Equal(0, got.DOC_ID);
            Assert.Null(got.DOC_CODE);
        }

        [Fact]
        public void A_failed_add_gives_minus_one_and_keeps_nothing()
        {
            // A 51-character code makes the insert fail. The DAL is expected to return -1 rather
            // than throw, and the count of user 707's rows proves that no partial document stayed.
            Assert.Equal(-1, DAL.DAL_DOCUMENT.DOCUMENT_ADD(new DOCUMENT { DOC_CODE = new string('x', 51) }));
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM DOCUMENT WHERE Entery_user = 707")));
        }
    }
}
