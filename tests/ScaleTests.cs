/*
 * Tests a Scale through its events: each test writes a load into the weight file, then blocks on
 * DisplayUpdateEvent, TareCompleteEvent or ZeroCompleteEvent until a matching result arrives or
 * five seconds pass. The constructor removes the saved scale state before creating the Scale.
 * Dispose releases the Scale and removes the weight file, so no load carries into the next test.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using M3060.Weighing;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// Scale against the stand-in scale: the load is the text in the weight file of the stand-ins'
    /// state folder; each test starts from a fresh scale state (no zero, tare or hold).
    /// </summary>
    public class ScaleTests : IDisposable
    {
        /// <summary>
        /// Static readonly, so M3060_STUBS is read once when the class is first used; changing it
        /// later in the run has no effect.
        /// </summary>
        static readonly string StubDir = Environment.GetEnvironmentVariable("M3060_STUBS") ?? "/tmp/m3060-stubs";
        readonly Scale scale;

        public ScaleTests()
        {
            Directory.CreateDirectory(StubDir);
            // The state file is removed before the Scale is built, so the new Scale cannot pick up
            // an earlier test's zero, tare or hold.
            File.Delete(Path.Combine(StubDir, "scale"));
            scale = new Scale();
        }

        public void Dispose()
        {
            scale.Dispose();
            File.Delete(Path.Combine(StubDir, "weight"));
        }

        void Load(string text)
        {
            File.WriteAllText(Path.Combine(StubDir, "weight"), text);
        }

        ScaleData WaitForUpdate(Func<ScaleData, bool> condition)
        {
            ScaleData found = null;
            ManualResetEvent done = new ManualResetEvent(false);
            Scale.DisplayUpdateDelegate handler = (sender, e) =>
            {
                // Only the first matching update is kept; later updates that arrive before the
                // handler is removed leave found unchanged.
                if (found == null && condition(e.RequestData))
                {
                    found = e.RequestData;
                    done.Set();
                }
            };
            scale.DisplayUpdateEvent += handler;
            try
            {
                // WaitOne returns false after 5000 ms, so a missing update fails the test instead
                // of hanging it.
                Assert.True(done.WaitOne(5000), "no such display update");
                return found;
            }
            finally
            {
                // Unsubscribing in finally keeps a handler from a failed wait out of later waits
                // in the same test.
                scale.DisplayUpdateEvent -= handler;
            }
        }

        TARE_REQUEST_RESULTS Tare()
        {
            BlockingCollection<TARE_REQUEST_RESULTS> results = new BlockingCollection<TARE_REQUEST_RESULTS>();
            // Subscribing before RequestTare means a completion raised during the call is still
            // collected.
            scale.TareCompleteEvent += (sender, e) => results.Add(e.Result);
            scale.RequestTare();
            Assert.True(results.TryTake(out TARE_REQUEST_RESULTS result, 5000), "no tare completion");
            return result;
        }

        [Fact]
        public void LoadOnScaleReachesDisplayUpdate()
        {
            Load("12.5");
            ScaleData data = WaitForUpdate(d => d.Gross == "12.5");
            Assert.Equal("0.0", data.Tare);
            Assert.Equal("12.5", data.ActiveValue);
            Assert.Equal(VALUE_TYPE.GROSS, data.ActiveValueType);
            Assert.False(data.Motion || data.OverLoad || data.UnderLoad);
        }

        [Fact]
        public void TareRequestCompletesAndScaleShowsNet()
        {
            Load("20");
            // Waiting until 20.0 shows makes the tare act on that load, not an earlier reading.
            WaitForUpdate(d => d.Gross == "20.0");
            Assert.Equal(TARE_REQUEST_RESULTS.NO_ERROR, Tare());
            ScaleData data = WaitForUpdate(d => d.ActiveValueType == VALUE_TYPE.NET);
            Assert.Equal("20.0", data.Tare);
            // With 20.0 tared, the net value shown is 20.0 - 20.0 = 0.0.
            Assert.Equal("0.0", data.ActiveValue);
        }

        [Fact]
        public void ZeroRequestCompletesAndGrossReadsZero()
        {
            BlockingCollection<ZERO_REQUEST_RESULTS> results = new BlockingCollection<ZERO_REQUEST_RESULTS>();
            scale.ZeroCompleteEvent += (sender, e) => results.Add(e.Result);
            Load("3");
            WaitForUpdate(d => d.Gross == "3.0");
            scale.RequestZero();
            Assert.True(results.TryTake(out ZERO_REQUEST_RESULTS result, 5000), "no zero completion");
            Assert.Equal(ZERO_REQUEST_RESULTS.NO_ERROR, result);
            // After zeroing at a 3.0 load, the same load must read 0.0 gross, and that update must
            // set CenterZero.
            Assert.True(WaitForUpdate(d => d.Gross == "0.0").CenterZero);
        }
    }
}
