using System;
using System.Linq;
using LayerCollections;
using Layers;
using Xunit;

namespace Tests.Model
{
	public class AuditLogTests
	{
		[Fact]
		public void InsertingAndRemovingRecordsKeepsTheNumbersInOrder()
		{
			var records = new LayerList();
			records.NewTrack(1, "a", "user", "first");
			records.NewTrack(2, "b", "user", "second");
			// Inserting at number 1 moves the two existing records to numbers 2 and 3.
			Layer inserted = records.NewTrack(1, "c", "user", "inserted");

			Assert.Equal(new[] { "inserted", "first", "second" }, records.Select(r => r.Signal));
			Assert.Equal(new[] { 1, 2, 3 }, records.Select(r => r.Index));

			records.RemoveTrack(inserted);

			// A removed record's Index becomes -1, and the records after it close up the gap.
			Assert.Equal(-1, inserted.Index);
			Assert.Equal(new[] { 1, 2 }, records.Select(r => r.Index));
			Assert.Equal("second", records.GetNumberedTrack(2).Signal);
		}

		[Fact]
		public void ANumberPastTheEndIsRefused()
		{
			var records = new LayerList();

			// Numbers start at 1, so on an empty list the number 2 is past the end.
			Assert.Throws<InvalidOperationException>(() => records.NewTrack(2, "a", "user", "text"));
			Assert.False(records.TryGetNumberedTrack(1, out _));
		}
	}
}
