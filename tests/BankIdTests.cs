/*
 * Tests of BankID logon through the facade on a Session, scripting its WinForms dialogs with
 * handlers that OnDialog registers ahead of the call that opens them, then checking session.Result
 * and IsLoggedIn. Mobile BankID takes two steps: Logon starts it and WaitForLogonToComplete ends
 * it, with Result checked after each. Cancel, in either the type dialog or the status dialog,
 * gives a failed result marked UserCanceled.
 */
using System.Drawing;
using System.Windows.Forms;
using LandeTor.BankId;
using Xunit;
using static LandeTor.Tests.Session;

namespace LandeTor.Tests
{
    public class BankIdTests
    {
        [Fact]
        public void Logon_with_BankID_on_this_computer()
        {
            Session session = new Session();
            // No dialog is scripted here; the test relies on Session.LogOn alone to reach a
            // logged-in state with an ok Result.
            session.LogOn();

            Assert.True(session.Result.IsOk);
            Assert.True(session.BgLink.IsLoggedIn());
        }

        [Fact]
        public void Logon_with_Mobile_BankID_by_QR_code()
        {
            Session session = new Session();
            OnDialog<BankIdTypeDialog>(dialog =>
            {
                // No personal number is typed, so Next goes on to Mobile BankID by QR code.
                Find<RadioButton>(dialog, "rbMobile").Checked = true;
                Click(dialog, "btnNext");
            });
            // Logon only starts the mobile logon, so this ok Result is for the start; being logged
            // in is checked after the wait.
            session.BgLink.Logon();
            Assert.True(session.Result.IsOk);

            session.BgLink.WaitForLogonToComplete();
            Assert.True(session.Result.IsOk);
            Assert.True(session.BgLink.IsLoggedIn());
        }

        [Fact]
        public void An_ill_formed_personal_number_keeps_the_dialog_open_and_a_good_one_starts_Mobile_BankID_whose_Cancel_ends_the_wait()
        {
            Session session = new Session();
            string error = null;
            bool stillOpen = false;
            OnDialog<BankIdTypeDialog>(dialog =>
            {
                Find<RadioButton>(dialog, "rbMobile").Checked = true;
                // "1912121-1212" has seven digits before the dash instead of the eight of
                // YYYYMMDD, so Next shows lblCivicNoError and leaves the dialog open; both are
                // read before the second try.
                Find<TextBox>(dialog, "txtCivicNo").Text = "1912121-1212";
                Click(dialog, "btnNext");
                error = Find<Label>(dialog, "lblCivicNoError").Text;
                stillOpen = dialog.Visible;
                // The spaces around an otherwise well-formed number are accepted, as the ok Result
                // after Logon shows.
                Find<TextBox>(dialog, "txtCivicNo").Text = " 19121212-1212 ";
                Click(dialog, "btnNext");
            });
            session.BgLink.Logon();
            Assert.True(stillOpen);
            Assert.Equal("Badly formatted civic no, correct pattern is <<YYYYMMDD-XXXX>>", error);
            Assert.True(session.Result.IsOk);

            string status = null;
            Image qrCode = null;
            // This handler is for the status dialog shown during the wait; the text and QR image
            // are read before Cancel closes it.
            OnDialog<BankIdStatusDialog>(dialog =>
            {
                status = Find<Label>(dialog, "lblStatus").Text;
                qrCode = Find<PictureBox>(dialog, "picQrCode").Image;
                Click(dialog, "btnCancel");
            });
            session.BgLink.WaitForLogonToComplete();

            Assert.Equal("No confirmation has been made with the mobile BankID.", status);
            Assert.NotNull(qrCode);
            // Cancel during the wait is a failed result marked as a user cancel, and the session
            // stays logged out.
            Assert.False(session.Result.IsOk);
            Assert.True(session.Result.UserCanceled);
            Assert.False(session.BgLink.IsLoggedIn());
        }

        [Fact]
        public void Cancel_in_the_type_dialog_is_a_user_cancel()
        {
            Session session = new Session();
            OnDialog<BankIdTypeDialog>(dialog => Click(dialog, "btnCancel"));
            session.BgLink.Logon();

            Assert.False(session.Result.IsOk);
            Assert.True(session.Result.UserCanceled);
        }
    }
}
