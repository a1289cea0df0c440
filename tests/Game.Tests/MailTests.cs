using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The mailbox, reading and claiming a mail, deleting one or every read mail.</summary>
    public class MailTests : SocialHost
    {
        /// <summary>
        /// Each button is wired on the prefab, so every page instance pushed later receives the
        /// handler.
        /// </summary>
        public MailTests()
        {
            var boxPrefab = PageScene.Prefab<MailBoxPage>(PathConfig.UI_PAGES_PATH + "MailBoxPage");
            MailItem row = Row<MailItem>(boxPrefab.ScrollWindow.ItemTemplate, "Title", "AddTime");
            Button click = row.GetComponent<Button>() ?? row.gameObject.AddComponent<Button>();
            // Adds the row's click listener only when none is persistent yet, so a prefab loaded
            // again does not fire OnItemClick twice.
            if (click.onClick.GetPersistentEventCount() == 0) click.onClick.AddPersistentListener(row.OnItemClick);
            PageScene.Wire(boxPrefab, "DeleteButton", boxPrefab.OnDeleteReadMailsButtonClick);
            var mailPrefab = PageScene.Prefab<MailPage>(PathConfig.UI_PAGES_PATH + "MailPage");
            PageScene.Wire(mailPrefab, "BtnReceive", mailPrefab.OnOKClick);
            PageScene.Wire(mailPrefab, "BtnDelete", mailPrefab.OnDeleteClick);
            var heroPrefab = PageScene.Prefab<ShowNewHeroPage>(PathConfig.UI_PAGES_PATH + "ShowNewHeroPage");
            PageScene.Wire(heroPrefab, "CloseButton", heroPrefab.OnButtonClicked);
        }

        private static string[] Titles(MailBoxPage page)
        {
            // Reads the rows in their child order under the content rect, which is the order the
            // mailbox displays them in.
            return page.ScrollWindow.ContentRect.Cast<Transform>().Select(t => t.GetComponent<MailItem>().Title.text).ToArray();
        }

        private MailPage Open(MailBoxPage box, string title)
        {
            // Single throws when no row, or more than one, has the title, so a missing or
            // duplicated mail fails the test here.
            var row = box.ScrollWindow.Items.Select(i => i.GetComponent<MailItem>()).Single(m => m.Title.text == title);
            row.GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            return Scene.Content.LastPage.GetComponent<MailPage>();
        }

        [Fact]
        public void MailBoxListsTheServersMailsAndAMailClaimsIntoTheBag()
        {
            string player = PlayerID(NewAccount("Mailer"));
            PlayerInfoPage bar = PageScene.ScenePage<PlayerInfoPage>(Scene.Content.transform.parent);
            (SocialPage social, MailBoxPage box) = FromSocialPage<MailBoxPage>("MailBoxButton");
            Assert.True(social.MailNewMark.gameObject.activeSelf);
            Assert.Equal(new[] { "Reinforcements", "A gift", "Welcome" }, Titles(box));
            Assert.False(box.DeleteButton.activeSelf);

            MailPage mail = Open(box, "Reinforcements");
            // "Reinforcements" carries two items. The delete button stays hidden until they are
            // claimed.
            Assert.Equal(2, mail.ItemList.transform.childCount);
            Assert.False(mail.BtnDelete.gameObject.activeSelf);
            mail.BtnReceive.onClick.Invoke();
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage != null, 300));
            // Claiming a hero shows the new-hero page on the cover layer, named "0", and it must
            // be closed before the claim dialog appears.
            Assert.Equal("0", Scene.Cover.LastPage.name);
            PageScene.Click(Scene.Cover.LastPage.gameObject, "CloseButton");
            Dialog("id_mail_page_read_ok_item_claim_title", "m_OKButton");
            Assert.Equal(0, mail.ItemList.transform.childCount);
            Assert.True(mail.BtnDelete.gameObject.activeSelf);
            Assert.Contains(BagSystem.Instance.BagInfoObject.HeroList, h => h.ItemID == 8);
            Assert.Contains(BagSystem.Instance.BagInfoObject.MaterialList, m => m.ItemID == 101);

            mail.BtnDelete.onClick.Invoke();
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            // Deleting the open mail returns to the box, which drops it from the list and keeps
            // the other two in order.
            Assert.Equal(new[] { "A gift", "Welcome" }, Titles(box));

            // The gold claimed shows on the status bar at once.
            Assert.Equal("1000", bar.m_Gem1Amount.text);
            Open(box, "A gift").BtnReceive.onClick.Invoke();
            Assert.Equal("Success", Answer());
            Dialog("id_mail_page_read_ok_item_claim_title", "m_OKButton");
            // Claiming "A gift" raises the status bar's gold from 1000 to 1500 without a page
            // reload.
            Assert.Equal("1500", bar.m_Gem1Amount.text);
            Back();
            // Opening a mail with no claim still sends a request, which Answer must complete; this
            // marks the mail read, so the delete-read button appears.
            Open(box, "Welcome");
            Assert.Equal("Success", Answer());
            Back();
            Assert.True(box.DeleteButton.activeSelf);
            PageScene.Click(box.gameObject, "DeleteButton");
            Dialog("id_mail_box_page_delete_read_yes_no_title", "m_YesButton");
            Assert.Equal("Success", Answer());
            // Deleting every read mail removes both the client rows and each mail on the server.
            Assert.Empty(Titles(box));
            Assert.Empty(Server.FindPlayer(player).Mails);
            Back();
            Assert.False(social.MailNewMark.gameObject.activeSelf);
        }

        [Fact]
        public void AFullBagRefusesTheClaimAndADuplicateHeroIsShownBeforeItIsClaimed()
        {
            string saved = NewAccount("Twin");
            GameServer.Player player = Server.FindPlayer(PlayerID(saved));
            // Hero ID 1 is one the new account already owns, so claiming it is a duplicate once
            // the bag has room.
            player.NewMail("Twins", "Another Ardin.", itemIDs: new uint[] { 1 });
            player.BagSize = 3;
            LogInAs(saved);
            MailBoxPage box = FromSocialPage<MailBoxPage>("MailBoxButton").page;
            Open(box, "Twins").BtnReceive.onClick.Invoke();
            Dialog("id_mail_box_page_inventory_full_ok_title", "m_OKButton");
            // With a bag size of 3 the claim is refused by a dialog and no ServerConnection object
            // exists, so no request was made.
            Assert.Null(Object.FindObjectOfType<ServerConnection>());

            player.BagSize = 50;
            LogInAs(saved);
            box = FromSocialPage<MailBoxPage>("MailBoxButton").page;
            Open(box, "Twins").BtnReceive.onClick.Invoke();
            // The duplicate hero is announced before the request. After it, the bag holds 102 soul
            // and still only one hero with ID 1.
            Dialog("id_mail_page_sell_duplicate_hero_title", "m_OKButton");
            Assert.Equal("Success", Answer());
            Assert.Equal(102u, BagSystem.Instance.BagInfoObject.Soul);
            Assert.Single(BagSystem.Instance.BagInfoObject.HeroList, h => h.ItemID == 1);
        }
    }
}
