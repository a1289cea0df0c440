using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 22: the mailbox, reading and claiming a mail, deleting one or every read mail.</summary>
    public class MailTests : SocialHost
    {
        private static string[] Titles(MailBoxPage page)
        {
            return page.ScrollWindow.ContentRect.Cast<Transform>().Select(t => t.GetComponent<MailItem>().Title.text).ToArray();
        }

        private MailPage Open(MailBoxPage box, string title)
        {
            var row = box.ScrollWindow.Items.Select(i => i.GetComponent<MailItem>()).Single(m => m.Title.text == title);
            row.GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            return Scene.Content.LastPage.GetComponent<MailPage>();
        }

        [Fact]
        public void MailBoxListsTheServersMailsAndAMailClaimsIntoTheBag()
        {
            var boxPrefab = PageScene.Prefab<MailBoxPage>(PathConfig.UI_PAGES_PATH + "MailBoxPage");
            MailItem row = Row<MailItem>(boxPrefab.ScrollWindow.ItemTemplate, "Title", "AddTime");
            (row.GetComponent<Button>() ?? row.gameObject.AddComponent<Button>()).onClick.AddPersistentListener(row.OnItemClick);
            PageScene.Wire(boxPrefab, "DeleteButton", boxPrefab.OnDeleteReadMailsButtonClick);
            var mailPrefab = PageScene.Prefab<MailPage>(PathConfig.UI_PAGES_PATH + "MailPage");
            PageScene.Wire(mailPrefab, "BtnReceive", mailPrefab.OnOKClick);
            PageScene.Wire(mailPrefab, "BtnDelete", mailPrefab.OnDeleteClick);
            var heroPrefab = PageScene.Prefab<ShowNewHeroPage>(PathConfig.UI_PAGES_PATH + "ShowNewHeroPage");
            PageScene.Wire(heroPrefab, "CloseButton", heroPrefab.OnButtonClicked);

            string player = PlayerID(NewAccount("Mailer"));
            Assert.True(Host.RunUntil(() => MailSystem.Instance.IsReady, 300));
            MailBoxPage box = Push<MailBoxPage>("MailBoxPage");
            Assert.Equal(new[] { "Reinforcements", "A gift", "Welcome" }, Titles(box));
            Assert.False(box.DeleteButton.activeSelf);

            MailPage mail = Open(box, "Reinforcements");
            Assert.Equal(2, mail.ItemList.transform.childCount);
            Assert.False(mail.BtnDelete.gameObject.activeSelf);
            mail.BtnReceive.onClick.Invoke();
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage != null, 300));
            Assert.Equal("0", Scene.Cover.LastPage.name);
            PageScene.Click(Scene.Cover.LastPage.gameObject, "CloseButton");
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            Assert.Equal("id_mail_page_read_ok_item_claim_title", Scene.MessageBox.LastPage.name);
            PageScene.Click(Scene.Box, "m_OKButton");
            Host.Frames(2);
            Assert.Equal(0, mail.ItemList.transform.childCount);
            Assert.True(mail.BtnDelete.gameObject.activeSelf);
            Assert.Contains(BagSystem.Instance.BagInfoObject.HeroList, h => h.ItemID == 8);
            Assert.Contains(BagSystem.Instance.BagInfoObject.MaterialList, m => m.ItemID == 101);

            mail.BtnDelete.onClick.Invoke();
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage == box.gameObject, 300));
            Host.Frames(2);
            Assert.Equal(new[] { "A gift", "Welcome" }, Titles(box));

            mail = Open(box, "Welcome");
            Assert.Equal("Success", Answer());
            Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage == box.gameObject, 300));
            Host.Frames(2);
            Assert.True(box.DeleteButton.activeSelf);
            PageScene.Click(box.gameObject, "DeleteButton");
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            PageScene.Click(Scene.Box, "m_YesButton");
            Assert.Equal("Success", Answer());
            Host.Frames(2);
            Assert.Equal(new[] { "A gift" }, Titles(box));
            Assert.Single(Server.FindPlayer(player).Mails);
        }
    }
}
