/*
 * Tests of the error dialog and of ErrorMessage, which gathers an error's texts. One test makes a
 * call fail, shows the dialog built from that result and checks that its labels carry the result's
 * texts and that the link toggles the technical part. The others pin how ErrorMessage joins
 * contacts and messages.
 */
using System.Reflection;
using System.Windows.Forms;
using LandeTor.Error;
using Xunit;
using static LandeTor.Tests.Session;

namespace LandeTor.Tests
{
    public class ErrorTests
    {
        [Fact]
        public void The_error_dialog_shows_the_result_and_its_link_toggles_the_technical_part()
        {
            // With no store and no logon, UserRights fails, giving a failed result for the dialog
            // to show.
            Session session = new Session(withStore: false);
            session.BgLink.UserRights();
            IResultInfo result = session.Result;
            Assert.False(result.IsOk);

            string userMessage = null, contact = null, technical = null;
            bool[] technicalShown = new bool[3];
            OnDialog<ErrorMessageDialogForm>(dialog =>
            {
                userMessage = Find<Label>(dialog, "lblUserMessage").Text;
                contact = Find<Label>(dialog, "lblContactInfo").Text;
                technical = Find<TextBox>(dialog, "txtTechnicalMessage").Text;
                GroupBox group = Find<GroupBox>(dialog, "grpTechnicalMessage");
                LinkLabel link = Find<LinkLabel>(dialog, "lblShowDetailed");
                // OnLinkClicked is not public, so reflection calls it to raise LinkClicked as a
                // user click would, with the dialog's first link.
                MethodInfo onLinkClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                // Visibility is read before each click, so the three reads give the state at
                // start, after one click and after two: hidden, shown, hidden again.
                for (int i = 0; i < technicalShown.Length; i++)
                {
                    technicalShown[i] = group.Visible;
                    onLinkClicked.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                }
                Click(dialog, "btnOk");
            });
            // The handler ends with btnOk, closing the dialog that Show opened.
            session.BgLink.GetErrorDialog().Show();

            Assert.Equal(result.UserMessage, userMessage);
            Assert.Equal(result.Contact, contact);
            Assert.Equal(result.TechnicalMessage, technical);
            Assert.Equal(new[] { false, true, false }, technicalShown);
        }

        [Fact]
        public void Contacts_are_listed_once_and_joined_as_they_are()
        {
            ErrorMessage errorMessage = new ErrorMessage();
            // With no contacts, GetContactInfo gives an empty string.
            Assert.Equal("", errorMessage.GetContactInfo());
            errorMessage.AddContact("Bank ");
            errorMessage.AddContact("Support");
            // The repeated "Bank " is not added again, and order of first adding stands.
            errorMessage.AddContact("Bank ");

            Assert.Equal(new[] { "Bank ", "Support" }, errorMessage.Contacts);
            // Contacts are joined with no separator: "Bank " + "Support" gives "Bank Support", the
            // space coming from the first contact itself.
            Assert.Equal("Bank Support", errorMessage.GetContactInfo());
        }

        [Fact]
        public void User_and_detailed_messages_are_joined_by_a_blank_line()
        {
            ErrorMessage errorMessage = new ErrorMessage();
            errorMessage.AddUsermessage("A");
            errorMessage.AddUsermessage("B");
            errorMessage.AddDetailedMessage("C");
            errorMessage.AddDetailedMessage("D");

            // Two messages give "A\n\nB": a blank line between them and none at either end.
            Assert.Equal("A\n\nB", errorMessage.UserMessage);
            Assert.Equal("C\n\nD", errorMessage.DetailedMessage);
        }
    }
}
