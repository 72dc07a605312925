/*
 * Runs each death test against a local rank server process that RankServerFixture starts once per
 * class. The fixture publishes the server's address in MYLIFE_RANK_URL and kills the process when
 * disposed. The tests age a life to death through the menus and then check the tomb screen and its
 * saved file, the memorial upload, the graveyard read from the Tomb folder, and the leaderboards'
 * order and own-row marks. Uploads and board loads finish in the background, so WaitFor polls with
 * Terminal.Settle. Post talks to the server directly to confirm an upload or to add another
 * player's entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Host;
using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    // Starts the rank server stand-in (its built program, beside the tests) on a free port for the tests, and stops it.
    public sealed class RankServerFixture : IDisposable
    {
        private readonly Process m_Server;

        public RankServerFixture()
        {
            // Binding to port 0 makes the system pick a free port, which is read and then released
            // for the server to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RankServer.dll"));
            start.ArgumentList.Add(port.ToString());
            // Each fixture gets its own ranks file in the temp folder, named with a fresh GUID, so
            // separate runs do not share stored uploads.
            start.ArgumentList.Add(Path.Combine(Path.GetTempPath(), "mylife-ranks-" + Guid.NewGuid().ToString("N") + ".json"));
            m_Server = Process.Start(start);
            // Its first line says it is listening.
            m_Server.StandardOutput.ReadLine();
            // The address is published only after the server reports that it is listening.
            Environment.SetEnvironmentVariable("MYLIFE_RANK_URL", "http://127.0.0.1:" + port + "/");
        }

        public void Dispose()
        {
            // The server is killed outright, and the variable is cleared so it does not outlive
            // the fixture.
            m_Server.Kill();
            m_Server.Dispose();
            Environment.SetEnvironmentVariable("MYLIFE_RANK_URL", null);
        }
    }

    // Death, the tombstone, the memorial upload, the graveyard and the leaderboards (the rank server on MYLIFE_RANK_URL).
    public class DeathTests : IClassFixture<RankServerFixture>
    {
        /// <summary>
        /// One HttpClient is shared by every test in the class.
        /// </summary>
        private static readonly HttpClient s_Http = new HttpClient();

        // A great age makes the next year the last one; the death notice is confirmed, leaving the upload prompt.
        private static void DieAt(int age)
        {
            // The age is set one below the target because the year tick adds the year in which
            // death comes; for example, 136 is set as 135.
            UserInfo.Instance.Me.Age = age - 1;
            Click("下一年");
            Click("确定");
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 250 times, 20 ms apart, which is about five seconds, settling the
            // terminal each round. If the wait fails, the screen is the failure message.
            for (int i = 0; i < 250 && !done(); i++)
            {
                Thread.Sleep(20);
                Terminal.Settle();
            }
            Assert.True(done(), Screen);
        }

        private static string Post(string route, Dictionary<string, string> form)
        {
            // Blocks on Result. A non-success status yields null instead of the body, and Upload's
            // wait relies on that.
            var reply = s_Http.PostAsync(Rank.Domain + route, new FormUrlEncodedContent(form)).Result;
            return reply.IsSuccessStatusCode ? reply.Content.ReadAsStringAsync().Result : null;
        }

        private static void Upload(string saveName)
        {
            // The typed save name is confirmed, and the server is then polled by that name until
            // it returns the entry.
            Type(saveName);
            Click("确定");
            WaitFor(() => Post("/GetInfo", new Dictionary<string, string> { { "Name", saveName } }) != null);
        }

        [Fact]
        public void DeathShowsTheTombSavesAndANewLifeStarts()
        {
            NewGame();
            string name = UserInfo.Instance.Me.Name;
            UserInfo.Instance.Me.Age = 135;
            // Death at 136 is reached from 135. The tomb reports the age, this year's death date,
            // high school and a natural death.
            Assert.Contains("你去世了，享年136岁", Click("下一年"));
            string screen = Click("确定");
            Assert.Contains("年龄：136岁", screen);
            Assert.Contains("死亡时间：" + DateTime.Now.Year + "年", screen);
            Assert.Contains("教育水平：高中", screen);
            Assert.Contains(name + "因自然死亡去世，享年136岁", screen);
            Assert.False(Has("生平"));
            // The tomb file name joins the person's name and age with & before a further part, so
            // exactly one file must match.
            Assert.Single(Directory.GetFiles(Path.Combine(DataPath, "Tomb"), name + "&136&*.json"));

            // After a restart the last life shows as deceased, and starting a new one gives a
            // different name at age 0.
            Restart();
            Assert.Contains("已故", Screen);
            Assert.Contains("年龄：0岁", Click("开始新人生"));
            Assert.NotEqual(name, UserInfo.Instance.Me.Name);
            Assert.True(Has("下一年"));
        }

        [Fact]
        public void APrisonerUnderSixEndingTheirLifeGetsNoSchoolOnTheTomb()
        {
            NewGame();
            // A 4-year-old is jailed for 2 years directly through Prison, so the life ends from
            // the prison menu before school age.
            UserInfo.Instance.Me.Age = 4;
            Prison.Instance().EnterPrison(2, "盗窃");
            Click("监狱");
            Click("结束一生");
            Assert.Contains("你因自杀去世了，享年4岁", Click("结束这一生"));
            string screen = Click("确定");
            Assert.Contains("要不是那个事故或许未来会有很好的前途", screen);
            // Appending a newline lets an empty education value at the very end of the screen
            // still match. No school level may appear after that label.
            Assert.Contains("教育水平：\n", screen + "\n");
            Assert.DoesNotContain("中学", screen.Substring(screen.IndexOf("教育水平")));
        }

        [Fact]
        public void TheUploadRefusesAnEmptyNameAndSendsTheMemorial()
        {
            NewGame();
            string name = UserInfo.Instance.Me.Name;
            DieAt(136);
            // An empty save name is refused with a notice, which is clicked away before the real
            // upload.
            Type("");
            Assert.Contains("存档名不能为空", Click("确定"));
            Click("通知 | 抱歉 | 存档名不能为空");
            // A GUID keeps the save name unique on the server. The stored memorial is read back to
            // check the name, the age and the history text.
            string saveName = "存档" + Guid.NewGuid().ToString("N");
            Upload(saveName);
            string info = Post("/GetInfo", new Dictionary<string, string> { { "Name", saveName } });
            Assert.Contains("\"Name\":\"" + name + "\"", info);
            Assert.Contains("\"DeadAge\":\"136\"", info);
            Assert.Contains("离开人世，享年136岁", info);
        }

        [Fact]
        public void TheGraveyardListsEveryLifeAndOpensItsOwnTomb()
        {
            NewGame();
            string first = UserInfo.Instance.Me.Name;
            DieAt(136);
            // Cancelling declines the upload, so this tomb exists only locally.
            Click("取消");
            Click("开始新人生");
            string second = UserInfo.Instance.Me.Name;
            DieAt(141);
            // The second tomb as if it were from another day, after a prison term.
            string file = Directory.GetFiles(Path.Combine(DataPath, "Tomb"), second + "&141&*.json").Single();
            string json = Regex.Replace(File.ReadAllText(file), "死亡时间：[^\"]*", "死亡时间：2001年1月2日");
            File.WriteAllText(file, Regex.Replace(json, "\"Prisons\":0", "\"Prisons\":3"));
            Click("取消");

            Click("设置");
            Click("墓地");
            // Rows read "[n] name | age岁 | ", and the index is matched as any number.
            string row = @"\[\d+\] {0} \| {1}岁 \| ";
            Assert.Matches(string.Format(row, first, 136), Screen);
            Assert.Matches(string.Format(row, second, 141), Screen);
            // The first life had no prison term, so its tomb leaves that line out. The second
            // shows the edited date and 3 years, and its history opens from 生平.
            ClickRow(first + " | 136岁");
            Assert.DoesNotContain("曾获刑期", Screen);
            ClickRow(second + " | 141岁");
            Assert.Contains("死亡时间：2001年1月2日", Screen);
            Assert.Contains("曾获刑期：3年", Screen);
            Assert.Contains("我闭上了双眼，离开人世，享年141岁", Click("生平"));
        }

        [Fact]
        public void TheBoardsRankTheUploadsMarkTheOwnRowsAndOpenAMemorial()
        {
            // Whole seconds since the start of 2025 are multiplied by ten, so the value grows by
            // ten each second. An earlier run's offsets of 1 to 3 stay below this run's values,
            // which lets this run's entries outrank them.
            int stamp = (int)(DateTime.UtcNow - new DateTime(2025, 1, 1)).TotalSeconds * 10;
            string run = Guid.NewGuid().ToString("N").Substring(0, 8);
            NewGame();
            // Two own lives, k = 1 and k = 3, set the bank money, Sweeters, HookTimes and death
            // age to stamp + k, and each is uploaded under a name tagged with the run.
            foreach (int k in new[] { 1, 3 })
            {
                UserInfo.Instance.Me.BankAccount.Money = stamp + k;
                UserInfo.Instance.Sweeters = stamp + k;
                UserInfo.Instance.HookTimes = stamp + k;
                DieAt(stamp + k);
                Upload("我的" + k + run);
                Click("开始新人生");
            }
            // A third entry under another ID, with stamp + 2 in every ranked field, is posted
            // straight to /loadin, so on each board it must sit between the two own entries.
            var other = new Dictionary<string, string>
            {
                { "SaveName", "别人" + run }, { "Name", "别人" }, { "ID", "someone-else" }, { "DeadTime", "死亡时间：2001年1月2日" },
                { "Residence", "中国 北京" }, { "Cancer", "无" }, { "Education", "高中" }, { "Family", "" }, { "Evaliate", "" },
                { "HappinessAmount", "0.5" }, { "KarmaAmount", "0.5" }, { "HistoryRecord", "年龄：0岁?别人的一生" },
                { "Lovers", "0" }, { "Childrens", "0" }, { "GrandChildrens", "0" }, { "Prisons", "2" },
                { "DeadImageId", UserInfo.Instance.Me.Avatar.InstanceID.ToString() }
            };
            foreach (string field in new[] { "DeadAge", "Worth", "Sweeters", "HookTime" })
            {
                other[field] = (stamp + 2).ToString();
            }
            Assert.NotNull(Post("/loadin", other));

            Click("设置");
            Click("排行榜");
            // Each board's rows read "[n] score | saveName | ". The save names are collected, and
            // own 3, then the other entry, then own 1 must appear in that order from the top.
            foreach (string board in new[] { "财富榜", "长寿榜", "恋人榜", "一夜情榜" })
            {
                Click(board);
                WaitFor(() => Screen.Contains("我的1" + run));
                var rows = Regex.Matches(Screen, @"\[\d+\] (\d+) \| (\S+) \| ").Select(m => m.Groups[2].Value).ToList();
                var mine = new[] { "我的3" + run, "别人" + run, "我的1" + run }.Select(n => rows.IndexOf(n)).ToList();
                Assert.True(mine[0] >= 0 && mine[0] < mine[1] && mine[1] < mine[2], board + "\n" + Screen);
            }
            // The terminal marks one's own rows, which the game tints.
            Assert.Matches(@"\* \[\d+\] \d+ \| 我的3" + run, Screen);
            // The row posted under another ID must not carry the own-row mark.
            Assert.DoesNotMatch(@"\* \[\d+\] \d+ \| 别人" + run, Screen);

            // Opening the other player's row loads its memorial from the server, and the posted
            // prison count, date and history come back.
            ClickRow("2 | 别人" + run);
            WaitFor(() => Screen.Contains("曾获刑期：2年"));
            Assert.Contains("死亡时间：2001年1月2日", Screen);
            Assert.Contains("别人的一生", Click("生平"));
        }

        [Fact]
        public void WithTheServerDownTheBoardsShowTheError()
        {
            NewGame();
            // Nothing listens on loopback port 1, so the board request fails and the no-response
            // message is shown.
            Rank.Domain = "http://127.0.0.1:1";
            Click("设置");
            Click("排行榜");
            Click("财富榜");
            WaitFor(() => Screen.Contains("服务器无响应，请稍后重试"));
        }
    }
}
