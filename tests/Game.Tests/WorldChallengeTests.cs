/*
 * Checks the world challenge pages against the test server's challenge points. The constructor
 * completes the page prefabs: cost slots on both level items, the buttons wired to the page
 * handlers, and list rows for the rank and reward lists made by Rows. ChallengePage opens the act
 * page and answers its request; RankPage opens the rank list from it. Texts and Cleared read the
 * rows each list has built, in list order. The tests set each player's points for Act on the
 * server, then compare rank, points, next-reward figures, list contents, cleared marks, and when
 * the rank list is requested again.
 */
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The world challenge act page, the rank list and the reward tables.</summary>
    public class WorldChallengeTests : SocialHost
    {
        /// <summary>
        /// The act key under which the server stores each player's challenge points in these tests.
        /// </summary>
        private const string Act = "1-1-2";

        public WorldChallengeTests()
        {
            var prefab = PageScene.Prefab<WorldChallengePage>(PathConfig.UI_PAGES_PATH + "WorldChallengePage");
            foreach (LevelItem level in new[] { prefab.LevelA, prefab.LevelB })
            {
                // Each level item gets three cost slots, and their texts, only if the prefab has
                // none, since the prefab persists between tests.
                level.CostObjectList ??= Enumerable.Range(0, 3).Select(_ => PageScene.AssetChild("Cost", level.transform)).ToList();
                level.CostAmountList ??= level.CostObjectList.Select(o => o.AddComponent<Text>()).ToList();
            }
            PageScene.Wire(prefab, "RankingButton", prefab.OnWorldRankingClick);
            PageScene.Wire(prefab, "RewardButton", prefab.OnPointRewardClick);
            var rankPrefab = PageScene.Prefab<WorldRankPage>(PathConfig.UI_PAGES_PATH + "WorldRankPage");
            Rows<RankItem>(rankPrefab.RankList, "RankText", "PlayerName", "PlayerPoints");
            Rows<RewardItem>(rankPrefab.RewardList, "RankPoints");
            var rewardPrefab = PageScene.Prefab<WorldChallengeRewardPage>(PathConfig.UI_PAGES_PATH + "WorldChallengeRewardPage");
            foreach (VerticalInfiniteScrollWindow list in new[] { rewardPrefab.PersonalRewardList, rewardPrefab.WorldRewardList })
                Rows<RewardItem>(list, "RewardPoints").ClearMark ??= PageScene.AssetChild("ClearMark", list.ItemTemplate.transform);
            PageScene.Wire(rewardPrefab, "WorldRewardButton", rewardPrefab.OnWorldRewardButtonClick);
        }

        /// <summary>The challenge act's page, opened from the first faction's chapter list, answered.</summary>
        private WorldChallengePage ChallengePage()
        {
            LevelSystem.Instance.LevelID = "1-1";
            var page = Push<WorldChallengePage>("WorldChallengePage", "0-1-2");
            // The page asks the server when it opens, so the reply has to be answered before its
            // texts are set.
            Assert.Equal("Success", Answer());
            return page;
        }

        private WorldRankPage RankPage(WorldChallengePage page)
        {
            PageScene.Click(page.gameObject, "RankingButton");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            return Scene.Content.LastPage.GetComponent<WorldRankPage>();
        }

        /// <summary>The list window's rows as its prefab holds them: a 600-high window of 100-high rows
        /// carrying T with these texts.</summary>
        private static T Rows<T>(VerticalInfiniteScrollWindow window, params string[] texts) where T : Component
        {
            // If the template already carries T, the rows were built by an earlier test and are
            // reused.
            if (window.ItemTemplate != null && window.ItemTemplate.GetComponent<T>() != null) return window.ItemTemplate.GetComponent<T>();
            ((RectTransform)window.transform).sizeDelta = new Vector2(600f, 600f);
            window.ItemTemplate = PageScene.AssetChild("Row", window.transform);
            ((RectTransform)window.ItemTemplate.transform).sizeDelta = new Vector2(600f, 100f);
            window.ItemTemplate.AddComponent<LayoutElement>().minHeight = 100f;
            T row = Row<T>(window.ItemTemplate, texts);
            // Reward rows are given a DragTranslator on the template, so every row made from it
            // has one.
            if (row is RewardItem reward) reward.DragTranslator = window.ItemTemplate.AddComponent<DragTranslator>();
            return row;
        }

        private static string[] Texts<T>(InfiniteScrollWindow window, System.Func<T, Text> text) where T : Component
        {
            // Rows are read in the order they sit under the content rect, which is the order the
            // list shows.
            return window.ContentRect.Cast<Transform>().Select(t => text(t.GetComponent<T>()).text).ToArray();
        }

        private static bool[] Cleared(InfiniteScrollWindow window)
        {
            return window.ContentRect.Cast<Transform>().Select(t => t.GetComponent<RewardItem>().ClearMark.activeSelf).ToArray();
        }

        [Fact]
        public void ChallengePageShowsTheLevelsAndPointsAndTheRankAndRewardPagesFollow()
        {
            string max = PlayerID(NewAccount("Max")), lee = NewAccount("Lee");
            Server.FindPlayer(max).ChallengePoints[Act] = 400;
            Server.FindPlayer(PlayerID(lee)).ChallengePoints[Act] = 250;
            WorldChallengePage page = ChallengePage();
            // The test plays as Lee, the last account made: with 250 against Max's 400 that is
            // rank 2.
            Assert.Equal("2", page.PlayerRank.text);
            Assert.Equal("250", page.PlayerPoint.text);
            // With rewards at 100, 200 and 300, 250 points needs 50 more, and (250 − 200) / (300 −
            // 200) gives 50%.
            Assert.Equal("50", page.NextReward.text);
            Assert.Equal("50%", page.NextRewardPrecent.text);
            Assert.Equal("Goblin Rush", page.LevelA.LevelName.text);
            Assert.Equal("Ogre Hunt", page.LevelB.LevelName.text);

            // Max falls behind before the rank list is asked: both pages show the new own rank.
            Server.FindPlayer(max).ChallengePoints[Act] = 100;
            // Max drops to 100 before the rank list is requested, so the list's reply already has
            // Lee first.
            WorldRankPage rank = RankPage(page);
            Assert.Equal("Success", Answer());
            Host.Frame();
            Assert.Equal(new[] { "1", "2" }, Texts<RankItem>(rank.RankList, r => r.RankText));
            Assert.Equal(new[] { "Lee", "Max" }, Texts<RankItem>(rank.RankList, r => r.PlayerName));
            Assert.Equal(new[] { "250", "100" }, Texts<RankItem>(rank.RankList, r => r.PlayerPoints));
            Assert.Equal("1", rank.RankPoint.text);
            // The reward tiers are shown as rank ranges: first place, then 2 to 10, then 11 to
            // 100.
            Assert.Equal(new[] { "1", "2 ~ 10", "11 ~ 100" }, Texts<RewardItem>(rank.RewardList, r => r.RankPoints));

            Back();
            // Back on the act page, the own rank shows the 1 from the rank list's reply, without a
            // new request.
            Assert.Equal("1", page.PlayerRank.text);
            PageScene.Click(page.gameObject, "RewardButton");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            var reward = Scene.Content.LastPage.GetComponent<WorldChallengeRewardPage>();
            Host.Frame();
            Assert.Equal("250", reward.RankPoints.text);
            Assert.Equal(new[] { "300", "200", "100" }, Texts<RewardItem>(reward.PersonalRewardList, r => r.RewardPoints));
            // Personal rewards are listed highest first; 250 points clears the 200 and 100 tiers
            // but not the 300 one.
            Assert.Equal(new[] { false, true, true }, Cleared(reward.PersonalRewardList));
            reward.WorldRewardButton.onClick.Invoke();
            // The world view shows 350, which is the 250 and 100 of both players added together,
            // and neither the 1000 nor the 10000 tier is cleared.
            Assert.Equal("350", reward.RankPoints.text);
            Assert.Equal(new[] { "1000", "10000" }, Texts<RewardItem>(reward.WorldRewardList, r => r.RewardPoints));
            Assert.Equal(new[] { false, false }, Cleared(reward.WorldRewardList));
        }

        [Fact]
        public void AnUnrankedPlayerSeesNoRankAndTheRankListIsAskedAgainOnlyAfterFiveMinutes()
        {
            string max = PlayerID(NewAccount("Max")), lee = PlayerID(NewAccount("Lee"));
            Server.FindPlayer(max).ChallengePoints[Act] = 400;
            WorldChallengePage page = ChallengePage();
            string noRank = SSLocalization.Instance.GetString("id_worldchallenge_no_rank");
            // Lee has no points for the act, so both pages show the localized no-rank text instead
            // of a number.
            Assert.Equal(noRank, page.PlayerRank.text);
            Assert.Equal("100", page.NextReward.text);
            // From zero points the next reward is the 100 tier, and no progress is shown toward
            // it.
            Assert.Equal("0%", page.NextRewardPrecent.text);
            WorldRankPage rank = RankPage(page);
            Assert.Equal("Success", Answer());
            Host.Frame();
            Assert.Equal(noRank, rank.RankPoint.text);
            Assert.Equal(new[] { "Max" }, Texts<RankItem>(rank.RankList, r => r.PlayerName));

            Server.FindPlayer(lee).ChallengePoints[Act] = 500;
            Back();
            rank = RankPage(page);
            // Lee's new 500 points do not show: reopening within the refresh time sends no request
            // and lists the earlier reply again.
            Assert.Null(Object.FindObjectOfType<ServerConnection>());
            Assert.Equal(new[] { "Max" }, Texts<RankItem>(rank.RankList, r => r.PlayerName));
            Back();
            // One frame lasting TimeToRefresh lets the refresh time pass; the frame time is then
            // reset so later frames run at normal speed.
            Host.FrameTime = WorldChallengeChapter.TimeToRefresh;
            Host.Frame();
            Host.FrameTime = 1f / 30f;
            rank = RankPage(page);
            Assert.Equal("Success", Answer());
            Host.Frame();
            // After the refresh time, opening the list asks the server again and the new order
            // appears.
            Assert.Equal(new[] { "Lee", "Max" }, Texts<RankItem>(rank.RankList, r => r.PlayerName));
        }
    }
}
