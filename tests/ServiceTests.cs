/*
 * Tests of the facade's file-service calls against the store that a new Session sets up: user
 * rights and service-bureau lookups, uploading and listing, signing, fetching result files,
 * deleting, logging out, and the failed results. Each test makes its own Session and mostly logs
 * on first. session.Result tells about the last call, so it is checked right after each one.
 * Upload and sign each take two steps, UploadFile or SignFile followed by a wait; the upload's
 * wait gives the new file id. Failures are read through ErrorCode, UserMessage, TechnicalMessage
 * and Timestamp.
 */
using System;
using System.Globalization;
using System.IO;
using LandeTor.File;
using LandeTor.UserRights;
using Xunit;

namespace LandeTor.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void User_rights_and_the_service_bureau_lookups()
        {
            Session session = new Session();
            // Before logon the rights can't be fetched: the lookups answer no, ResultInfo says why.
            Assert.False(session.BgLink.IsServiceBureau("1", "LB", "7654321"));
            Assert.Equal("BgLinkErr_InvalidSessionId", session.Result.ErrorCode);
            // With no rights to look in, the bureau number is an empty string, not null.
            Assert.Equal("", session.BgLink.GetServiceBureauNumber("1", "LB", "7654321"));
            Assert.False(session.BgLink.IsServiceBureauAttest("1", "LB", "7654321", "6666-6666"));
            session.LogOn();

            // These fetch the user rights themselves while none are cached.
            Assert.False(session.BgLink.IsServiceBureau("1", "LB", "1234567"));
            // In the store's rights, customer 7654321 under LB is a service bureau and 1234567 is
            // not.
            Assert.True(session.BgLink.IsServiceBureau("1", "LB", "7654321"));
            // The service sends KI with no customers.
            Assert.False(session.BgLink.IsServiceBureau("1", "KI", "7654321"));
            // A customer that is no bureau gives an empty string; a bureau gives its own customer
            // number.
            Assert.Equal("", session.BgLink.GetServiceBureauNumber("1", "LB", "1234567"));
            Assert.Equal("7654321", session.BgLink.GetServiceBureauNumber("1", "LB", "7654321"));
            // The fourth argument is a BG number: 6666-6666 under bureau 7654321 counts as
            // attested, 5555-5555 under 1234567 does not.
            Assert.True(session.BgLink.IsServiceBureauAttest("1", "LB", "7654321", "6666-6666"));
            Assert.False(session.BgLink.IsServiceBureauAttest("1", "LB", "1234567", "5555-5555"));

            IUserRights rights = session.BgLink.UserRights();
            Assert.True(session.Result.IsOk);
            Assert.Equal("Tess Testsson", rights.UserName);
            Assert.Equal("191212121212", rights.CivicNumber);
            IProduct product = rights.Roles[0].Products[0];
            Assert.Equal("LB", product.ID);
            // The product type comes out as the name of its enum value.
            Assert.Equal("Payment", product.ProductType);
            // Customers keep the order the store lists them in.
            Assert.Equal(new[] { "1234567", "7654321" }, Array.ConvertAll(product.Customers, c => c.ID));
            Assert.Equal("1234567", product.Customers[0].BGNumbers[0].HCLNR);
        }

        [Fact]
        public void An_uploaded_file_is_listed_as_pending()
        {
            Session session = new Session();
            session.LogOn();
            // The third argument comes back as SignatureRequested and the fifth as IsTestFile, as
            // the asserts below show.
            session.BgLink.UploadFile(session.Write("pay.txt", "PAY"), "1234567", 1, "LB", true, false);
            Assert.True(session.Result.IsOk);
            // The wait gives the new file id as a string, so it is compared below with
            // FileID.ToString().
            string id = session.BgLink.WaitForUploadFileToComplete();
            Assert.True(session.Result.IsOk);

            IUploadedFiles files = session.BgLink.GetUploadedFiles();
            // FilesCount counts the uploaded file, and it is pending, not processed, until signed.
            Assert.Equal(1, files.FilesCount);
            Assert.Equal(0, files.ProcessFilesCount);
            Assert.Equal(1, files.PendingFilesCount);
            IFileInfoWaiting pending = files.GetPendingFile(0);
            Assert.Equal(id, pending.FileID.ToString());
            Assert.Equal("1234567", pending.CustomerNumber);
            Assert.Equal("LB", pending.Product.ID);
            Assert.True(pending.IsTestFile);
            // The status comes out as the name of the FileStatusType value.
            Assert.Equal("WAITING_FOR_SIGNATURE", pending.StatusCode);
            Assert.Equal(1, pending.SignatureRequested);
            Assert.Equal(0, pending.SignaturePerformed);
        }

        [Fact]
        public void A_signed_file_is_processed_at_its_count_and_lists_its_signer_until_then()
        {
            Session session = new Session();
            session.LogOn();
            // Upload's argument is the number of signatures asked for: one file needs one, the
            // other two.
            string single = session.Upload(1);
            string twice = session.Upload(2);

            foreach (string id in new[] { single, twice })
            {
                // Each file gets one signature from the same user, so the first reaches its count
                // and the second stays pending at one of two.
                session.BgLink.SignFile(id);
                Assert.True(session.Result.IsOk);
                session.BgLink.WaitForSignToComplete();
                Assert.True(session.Result.IsOk);
            }

            IUploadedFiles files = session.BgLink.GetUploadedFiles();
            Assert.Equal(1, files.ProcessFilesCount);
            Assert.Equal(single, files.GetProcessedFile(0).FileID.ToString());
            Assert.Equal("SIGNED", files.GetProcessedFile(0).StatusCode);
            Assert.Equal(1, files.PendingFilesCount);
            IFileInfoWaiting pending = files.GetPendingFile(0);
            Assert.Equal(twice, pending.FileID.ToString());
            Assert.Equal(1, pending.SignaturePerformed);
            // NrOfSigners counts those who have signed so far, and signer 0 is the logged-on user.
            Assert.Equal(1, pending.NrOfSigners);
            ISignatureInfo signer = pending.GetSignerAt(0);
            Assert.Equal("Tess Testsson", signer.Person.Name);
            Assert.Equal("191212121212", signer.Person.CivicNumber);
            // Only the date is compared, since the signing time carries a time of day.
            Assert.Equal(DateTime.Today, signer.SignedDate.Date);

            // Neither a processed file nor one that this user has signed can be signed again.
            foreach (string id in new[] { single, twice })
            {
                session.BgLink.SignFile(id);
                // Both cases, a processed file and a repeat signature by the same user, give the
                // same code and user message.
                Assert.Equal("BgLinkErr_MultipleSignAttempt", session.Result.ErrorCode);
                Assert.Equal("Multiple sign attempts are not allowed.", session.Result.UserMessage);
            }
        }

        [Fact]
        public void Result_files_are_listed_and_fetched_to_disk()
        {
            Session session = new Session();
            session.LogOn();

            // The store holds one result file, id 1, under product KI.
            IDownloadableFiles results = session.BgLink.GetDownloadableFiles();
            Assert.True(session.Result.IsOk);
            Assert.Equal(1, results.Count);
            Assert.Equal(1, results.GetFileAt(0).FileID);
            Assert.Equal("KI", results.GetFileAt(0).Product.ID);
            Assert.Equal("DELIVERED", results.GetFileAt(0).StatusCode);
            // An index past the end gives null, not an exception.
            Assert.Null(results.GetFileAt(1));

            string target = Path.Combine(session.Folder, "fetched.txt");
            // The file id goes in as a string; the fetched file must match the stored bytes
            // exactly.
            session.BgLink.GetFile("1", target);
            Assert.True(session.Result.IsOk);
            Assert.Equal(System.IO.File.ReadAllBytes(Path.Combine(session.Store, "Files", "1")), System.IO.File.ReadAllBytes(target));

            // A write that the disk refuses is a failed call. The file is larger than the stream's
            // buffer, so it goes to the disk at once and Close has nothing left to write.
            System.IO.File.WriteAllBytes(Path.Combine(session.Store, "Files", "1"), new byte[100000]);
            // Every write to /dev/full fails on a Unix-like system, so this part needs one.
            session.BgLink.GetFile("1", "/dev/full");
            Assert.False(session.Result.IsOk);
        }

        [Fact]
        public void A_deleted_file_is_gone()
        {
            Session session = new Session();
            session.LogOn();
            string uploaded = session.Upload(1);

            // "1" is the store's result file and the other is this test's upload; deleting each
            // twice shows the second delete finds nothing.
            foreach (string id in new[] { "1", uploaded })
            {
                session.BgLink.DeleteFile(id);
                Assert.True(session.Result.IsOk);
                session.BgLink.DeleteFile(id);
                Assert.Equal("BgLinkErr_FileNotFound", session.Result.ErrorCode);
            }
            // After both deletes, both lists are empty.
            Assert.Equal(0, session.BgLink.GetDownloadableFiles().Count);
            Assert.Equal(0, session.BgLink.GetUploadedFiles().FilesCount);
        }

        [Fact]
        public void Logout_ends_the_session()
        {
            Session session = new Session();
            session.LogOn();
            session.BgLink.Logout();

            Assert.True(session.Result.IsOk);
            // After Logout, IsLoggedIn reports false.
            Assert.False(session.BgLink.IsLoggedIn());
        }

        [Fact]
        public void A_call_before_logon_is_refused_with_the_time_on_the_24_hour_clock()
        {
            Session session = new Session();
            // The timestamp has whole seconds only, so the lower bound is a second back: a call at
            // 10:00:00.700 is stamped 10:00:00, later than the bound of 09:59:59.700.
            DateTime before = DateTime.Now.AddSeconds(-1);

            // A refused call gives null rights.
            Assert.Null(session.BgLink.UserRights());

            Assert.False(session.Result.IsOk);
            Assert.Equal("BgLinkErr_InvalidSessionId", session.Result.ErrorCode);
            Assert.Equal("Invalid SessionId.", session.Result.UserMessage);
            // The technical text opens with the error code.
            Assert.StartsWith("Error code: BgLinkErr_InvalidSessionId", session.Result.TechnicalMessage);
            // HH parses hours 0 to 23; a 12-hour stamp of 15:30 read as 03:30 would fall twelve
            // hours before the lower bound.
            DateTime timestamp = DateTime.ParseExact(session.Result.Timestamp, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange(timestamp, before, DateTime.Now);
        }

        [Fact]
        public void An_empty_file_is_refused()
        {
            Session session = new Session();
            session.LogOn();
            // A file with no content is refused with the code EmptyFile.
            session.BgLink.UploadFile(session.Write("empty.txt", ""), "1234567", 1, "LB", false, false);

            Assert.False(session.Result.IsOk);
            Assert.Equal("EmptyFile", session.Result.ErrorCode);
            Assert.Equal("File  is empty", session.Result.UserMessage);
        }

        [Fact]
        public void A_customer_that_the_product_does_not_hold_is_refused_with_the_sub_fault_text()
        {
            Session session = new Session();
            session.LogOn();
            // Customer 9999999 is not one of LB's customers.
            session.BgLink.UploadFile(session.Write("pay.txt", "PAY"), "9999999", 1, "LB", false, false);

            Assert.False(session.Result.IsOk);
            // The user message is the sub fault's text, and the technical message names the sub
            // fault's code.
            Assert.StartsWith("Kundnumret på följande fält 9999999 is indicated as not being approved", session.Result.UserMessage);
            Assert.Contains("SubErrorCode: SubFaultUnauthorizedForCustomerNumber", session.Result.TechnicalMessage);
        }

        [Fact]
        public void An_unknown_file_id_is_not_found_and_an_id_that_is_no_number_calls_nothing()
        {
            Session session = new Session();
            session.LogOn();
            string target = Path.Combine(session.Folder, "fetched.txt");
            // An unknown id is not found, and no target file is left behind.
            session.BgLink.GetFile("42", target);
            Assert.Equal("BgLinkErr_FileNotFound", session.Result.ErrorCode);
            Assert.False(System.IO.File.Exists(target));

            // Signing an unknown id gives the user message for a missing file.
            session.BgLink.SignFile("42");
            Assert.Equal("The file does not exist", session.Result.UserMessage);
            // An id that does not parse as a number fails with no error code, as the test's name
            // says no call is made.
            session.BgLink.SignFile("no number");
            Assert.False(session.Result.IsOk);
            Assert.Equal("", session.Result.ErrorCode);
        }

        [Fact]
        public void A_store_that_cannot_be_reached_is_no_connection()
        {
            // Without a store, LogOn fails: the user message speaks of fetching service
            // information, the technical one names the missing store path, and the session stays
            // logged out.
            Session session = new Session(withStore: false);
            session.LogOn();

            Assert.False(session.Result.IsOk);
            Assert.Equal("Error when trying to fetch information about the BgLink service", session.Result.UserMessage);
            Assert.Contains(session.Store + " does not exist", session.Result.TechnicalMessage);
            Assert.False(session.BgLink.IsLoggedIn());
        }
    }
}
