using System.Threading;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class TimerTests
    {
        [Fact]
        public void ElapsedTimeAndFrameRateFollowTheTimeBetweenCalls()
        {
            double Start = DXTimer.GetTime();
            DXTimer.GetElapsedTime();
            DXTimer.CalculateFrameRate();
            Thread.Sleep(50);
            double Elapsed = DXTimer.GetElapsedTime();
            long Rate = DXTimer.CalculateFrameRate();

            Assert.True(DXTimer.GetTime() - Start >= 0.049);
            Assert.InRange(Elapsed, 0.049, 10);
            Assert.InRange(Rate, 0, 20);
            Assert.Equal(Rate, DXTimer.lastFrameRate);
            // The next call counts from the previous one, not from the first: whatever pause comes
            // before it, it fits in the total time less Elapsed.
            double Next = DXTimer.GetElapsedTime();
            Assert.True(Next <= DXTimer.GetTime() - Start - Elapsed);
        }
    }
}
