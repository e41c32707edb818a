using System.Windows.Forms;
using MyDataGridViewControls;
using Xunit;

namespace AudioLogger.Tests.Grid
{
    public class MessageListTests
    {
        [Fact]
        public void AddPutsNewestFirstAndRemoveAllMatchesKeyByReference()
        {
            using (var form = new Form())
            using (var list = new MessageList())
            {
                form.Controls.Add(list);
                form.Show();
                object key = new object();
                list.Add(MessageIcon.Warning, "disk", "low space", "rec1", null, key, null, null);
                list.Add(MessageIcon.Error, "dead", "no channel", "rec2", null, 42, null, null);
                // A second item under the same key object, so RemoveAll(key) below has to drop
                // both it and "disk".
                list.Add(MessageIcon.Information, "ok", "again", "rec1", null, key, null, null);
                Application.DoEvents();
                // Newest first: the last item added is at index 0.
                Assert.Equal(new[] { "ok", "dead", "disk" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(list.Items, i => i.Caption)));

                list.RemoveAll(key);
                list.RemoveAll(42); // another boxed 42: not the same key
                Assert.Equal("dead", Assert.Single(list.Items).Caption);
            }
        }
    }
}
