/*
 * xUnit tests for the data and web helpers. They cover typed conversion with defaults,
 * distinct-row projection of a DataTable, serialization round trips, data-binding evaluation and
 * query-string checks. The query-string test builds a request context inside a separate AppDomain
 * that is unloaded afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Web;
using CaltaVan.Data.Common;
using CaltaVan.Web.Common;
using Xunit;

namespace CaltaVan.Tests
{
    /// <summary>
    /// Has a value field, a reference field and a list, so each round trip below can be checked for
    /// all three kinds of member.
    /// </summary>
    [Serializable]
    public class Order
    {
        public int Id;
        public string Customer;
        public List<string> Lines = new List<string>();
    }

    public class Row
    {
        public object Value { get; set; }
    }

    public class DataCommonTests
    {
        [Fact]
        public void GetSafeValueConvertsOrGivesTheDefault()
        {
            var id = Guid.NewGuid();
            Assert.Equal(5, DataGuard.GetSafeValue<int>("5"));
            Assert.Equal(9, DataGuard.GetSafeValue<int>(null, 9));
            Assert.Equal(9, DataGuard.GetSafeValue<int>(DBNull.Value, 9));
            // The culture argument decides parsing. Under de-DE the comma is the decimal
            // separator, so "1,5" becomes 1.5 instead of falling back to the default 0.
            Assert.Equal(1.5, DataGuard.GetSafeValue<double>("1,5", 0, new CultureInfo("de-DE")));
            Assert.Equal(id, DataGuard.GetSafeValue<Guid>(id.ToString()));
            Assert.Equal(6, DataGuard.GetSafeValue<int?>("6"));
            // An unparsable string falls back to the given default, 2, instead of throwing.
            Assert.Equal(2, DataGuard.GetSafeValue<int>("two", 2));
            Assert.Equal(DayOfWeek.Monday, DataGuard.GetSafeValue<DayOfWeek>("Monday"));
            Assert.Equal(Guid.Empty, DataGuard.GetSafeValue(new byte[16], Guid.Empty));
        }

        [Fact]
        public void SelectDistinctKeepsOneRowPerValueSet()
        {
            var table = new DataTable();
            table.Columns.Add("City");
            table.Columns.Add("Zip", typeof(int));
            table.Columns.Add("Name");
            table.Rows.Add("Oslo", 1, "a");
            table.Rows.Add("Bern", 2, "b");
            table.Rows.Add("Oslo", 1, "c");
            table.Rows.Add("Oslo", 3, "d");

            // Projects on City and Zip. The rows (Oslo,1), (Bern,2), (Oslo,1) and (Oslo,3) hold
            // three distinct pairs, so three rows remain, and dropping Name leaves two columns.
            var distinct = DataShaper.SelectDistinct(table, new[] { "City", "Zip" });
            Assert.Equal(2, distinct.Columns.Count);
            Assert.Equal(3, distinct.Rows.Count);
            // An empty column list is refused with ArgumentNullException rather than answered with
            // an empty table.
            Assert.Throws<ArgumentNullException>(() => DataShaper.SelectDistinct(table, new string[0]));
        }

        [Fact]
        public void SerializerRoundTripsObjects()
        {
            var order = new Order { Id = 3, Customer = "Ann" };
            order.Lines.Add("tea");

            var fromBase64 = ObjectSerializer.FromBase64String<Order>(ObjectSerializer.ToBase64String(order));
            var fromXml = ObjectSerializer.FromXml<Order>(ObjectSerializer.ToXml(order));
            var clone = ObjectSerializer.Clone<Order>(order);
            // Every copy must be a new instance with equal values, including the list entry.
            foreach (var copy in new[] { fromBase64, fromXml, clone })
            {
                Assert.NotSame(order, copy);
                Assert.Equal(3, copy.Id);
                Assert.Equal("Ann", copy.Customer);
                Assert.Equal(new[] { "tea" }, copy.Lines);
            }
            // A payload made from a Version is read back as an Order. The test expects
            // SerializationException here, rather than a cast error or a null result.
            Assert.Throws<SerializationException>(() => ObjectSerializer.FromBase64String<Order>(ObjectSerializer.ToBase64String(new Version(1, 2))));
        }
    }

    public class WebCommonTests
    {
        [Fact]
        public void EvalGivesTypedValuesOrTheDefault()
        {
            // Eval converts the bound value to the requested type, so the int 5 comes back as the
            // string "5" and as the long 5.
            Assert.Equal("5", DataBinderGuard.Eval<string>(new Row { Value = 5 }, "Value"));
            Assert.Equal(5L, DataBinderGuard.Eval<long>(new Row { Value = 5 }, "Value"));
            Assert.Equal(8, DataBinderGuard.Eval<int>(new Row { Value = 8 }, "Value"));
            Assert.Equal(9, DataBinderGuard.Eval<int?>(new Row { Value = 9 }, "Value"));
            // DBNull and a non-numeric string both give the supplied default of -1, while an unset
            // property gives null for string.
            Assert.Equal(-1, DataBinderGuard.Eval(new Row { Value = DBNull.Value }, "Value", -1));
            Assert.Null(DataBinderGuard.Eval<string>(new Row(), "Value"));
            Assert.Equal(-1, DataBinderGuard.Eval(new Row { Value = "abc" }, "Value", -1));
        }

        /// <summary>
        /// Under Mono a bare request context spoils configuration for the rest of the domain, so
        /// the checks run in a domain of their own.
        /// </summary>
        [Fact]
        public void QueryStringGuardChecksPresenceAndType()
        {
            // The new domain reuses the current setup information, so it resolves assemblies and
            // configuration the way this domain does.
            var domain = AppDomain.CreateDomain("request", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(QueryStringChecks);
            }
            finally
            {
                // Unloading in finally discards the domain even when an assertion inside it fails,
                // so its request context does not outlive the test.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Static, so the callback has no instance that would have to cross into the other domain.
        /// </summary>
        private static void QueryStringChecks()
        {
            // The query string holds a numeric id, a non-numeric name and an empty value, while
            // missing is absent, which covers each case the checks test.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/a.aspx", "id=5&name=abc&empty="), new HttpResponse(TextWriter.Null));
            Assert.True(QueryStringGuard.Exists<int>("id"));
            // Exists is true only for a present, non-empty value that converts to the type. Name
            // fails the conversion, empty has no value, and missing is absent.
            Assert.False(QueryStringGuard.Exists<int>("name"));
            Assert.False(QueryStringGuard.Exists<int>("empty"));
            Assert.False(QueryStringGuard.Exists<int>("missing"));
            Assert.Equal(5, QueryStringGuard.GetSafeValue<int>("id"));
            // Missing and empty values throw QueryStringGuardException, while an unconvertible
            // value only has to throw some exception.
            Assert.Throws<QueryStringGuardException>(() => QueryStringGuard.GetSafeValue<int>("missing"));
            Assert.Throws<QueryStringGuardException>(() => QueryStringGuard.GetSafeValue<int>("empty"));
            Assert.ThrowsAny<Exception>(() => QueryStringGuard.GetSafeValue<int>("name"));
        }
    }
}
