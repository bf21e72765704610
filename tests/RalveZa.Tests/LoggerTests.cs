using System;
using System.IO;
using System.Linq;
using Xunit;

namespace RalveZa.Tests
{
	public class LoggerTests
	{
		[Fact]
		public void DropsALevelOutsideTheFilterButKeepsWarnings()
		{
			StringWriter console = new StringWriter();
			TextWriter oldOut = Console.Out, oldError = Console.Error;
			Console.SetOut(console);
			Console.SetError(console);
			try
			{
				// With levels 10 to 11 Info is dropped and Debug kept, and Warn passes whatever
				// the filter is.
				Logger.SetFilterLevels("10-11");
				Logger.Debug("kept debug");
				Logger.Info("dropped info");
				Logger.Warn("kept warning");
			}
			finally
			{
				// The filter is static, so it is reset even on failure, to keep other tests from
				// being filtered.
				Logger.SetFilterLevels("");
				Console.SetOut(oldOut);
				Console.SetError(oldError);
			}

			string output = console.ToString();
			Assert.Contains("kept debug", output);
			Assert.DoesNotContain("dropped info", output);
			Assert.Contains("kept warning", output);
		}

		[Fact]
		public void RangeListParsesSinglesAndRangesBothWays()
		{
			// "12-10" counts down as 12, 11, 10; the empty item is skipped; "-3--2" is a range of
			// negatives.
			Assert.Equal(new[] { 1, 4, 5, 6, 12, 11, 10, -3, -2 }, RangeUtil.GetRange("1,4-6,,12-10,-3--2").ToArray());
		}

		[Fact]
		public void RangeListThrowsOnAnItemThatIsNoNumber()
		{
			// ToList enumerates inside the lambda, so a lazily yielded throw still happens where
			// Assert.Throws sees it.
			Assert.Throws<InvalidCastException>(() => RangeUtil.GetRange("1,x").ToList());
		}
	}
}
