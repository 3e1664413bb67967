/*
 * Drives Laputa end to end. A static constructor starts a server on port 4650, queues every
 * DataPassed event and connects one client. Each test then sets Laputa.action, sends JSON messages
 * and takes the passed events from the queue, waiting up to five seconds for each.
 */
using System.Collections.Concurrent;
using WebSocketSharp;
using Xunit;

namespace JumpVideo
{
    // Laputa.action and DataPassed are static, so every test shares one server and one player.
    public class LaputaTests
    {
        static readonly BlockingCollection<Laputa.MyEventArgs> passed = new BlockingCollection<Laputa.MyEventArgs>();
        static readonly WebSocket player = new WebSocket("ws://localhost:4650/");

        static LaputaTests()
        {
            Program.Start("ws://localhost:4650");
            Laputa.DataPassed += (sender, e) => passed.Add(e);
            player.Connect();
        }

        static void Send(string action, string data)
        {
            // The JSON is built by concatenation, so action and data must not contain quotes or
            // backslashes.
            player.Send("{\"action\":\"" + action + "\",\"data\":\"" + data + "\",\"url\":\"file:///C:/v/a.mp4\"}");
        }

        static void AssertNext(string action, string data)
        {
            Assert.True(passed.TryTake(out Laputa.MyEventArgs e, 5000), "nothing passed on");
            Assert.Equal(new[] { action, data, "C:/v/a.mp4" }, new[] { e.Action, e.Data, e.Url });
        }

        // The url message that follows must be the next event, so nothing else was passed on.
        static void AssertNothingPassed()
        {
            Send("url", "next");
            AssertNext("url", "next");
        }

        [Fact]
        public void UrlIsPassedOnWithoutFilePrefix()
        {
            Send("url", "12.5");
            AssertNext("url", "12.5");
        }

        [Fact]
        public void JumpfileIsPassedOn()
        {
            Send("jumpfile", "C:/v/b.mp4");
            AssertNext("jumpfile", "C:/v/b.mp4");
        }

        [Theory]
        [InlineData("jump")]
        [InlineData("a")]
        [InlineData("b")]
        [InlineData("bb")]
        public void TimeActionAnswersOnceWithTime(string action)
        {
            Laputa.action = action;
            Send("time", "3725.5");
            // 3725.5 seconds is 1 hour, 2 minutes and 5.5 seconds, giving 01:02:05.500. The
            // repeated message must pass nothing, because the action is expected to be used up.
            AssertNext(action, "01:02:05.500");
            Send("time", "3725.5");
            AssertNothingPassed();
        }

        [Theory]
        [InlineData("jump")]
        [InlineData("a")]
        [InlineData("b")]
        [InlineData("bb")]
        public void TimeActionWithoutNumberIsCancelled(string action)
        {
            Laputa.action = action;
            // The non-numeric time is expected to cancel the action, so the numeric one that
            // follows has nothing to answer.
            Send("time", "later");
            Send("time", "12");
            AssertNothingPassed();
        }

        [Theory]
        [InlineData("snapshots")]
        [InlineData("edit")]
        [InlineData("ocr")]
        public void RawActionAnswersOnceUnchanged(string action)
        {
            Laputa.action = action;
            Send("time", "3725.5");
            AssertNext(action, "3725.5");
            Send("time", "3725.5");
            AssertNothingPassed();
        }
    }
}
