/*
 * Runs the SAP command layer against an in-memory SAP system. The constructor registers one RFC
 * function with its metadata and a handler, starts the system, and opens a connection through the
 * injected provider. Dispose releases them in reverse order. xUnit creates a new instance for each
 * test, so every test gets its own system and connection. Command builds a call with scalar,
 * structure and table inputs, and the tests read the metadata, execute the call, and check how an
 * ABAP exception is raised.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Prirenor.Injection;
using SAP.Middleware.Connector;
using Vision.Web;
using Vision.Web.Integration.SAPConnector.SAPClasses;
using Vision.Web.Integration.SAPConnector.SAPClasses.CustomExceptions;
using Vision.Web.Integration.SAPConnector.SAPClasses.VOs;
using Xunit;

namespace MelvitiaTurtle.Tests.VisionWeb
{
    public class SapCommandLogicTests : IDisposable
    {
        /// <summary>
        /// The same name is used to register the function and to build commands, so the two must
        /// match.
        /// </summary>
        private const string FUNCTION = "Z_ORDER_TOTAL";

        /// <summary>
        /// The same host name is given as AppServerHost in the connection configuration below.
        /// </summary>
        private readonly InMemorySapSystem system = new InMemorySapSystem("sap-test-host");
        private readonly DependencyInjector injector = new DependencyInjector(new ProxyGeneratorModule());
        private readonly IConnectionProvider connections;
        private readonly SapConnection connection;

        public SapCommandLogicTests()
        {
            // Z_ORDER_TOTAL sums quantity * price over ITEMS, less the HEADER's discount percent,
            // and raises NO_ITEMS for an order without items.
            var header = new RfcStructureMetadata("ZHEADER", new RfcFieldMetadata("CURRENCY", RfcDataType.CHAR, 3), new RfcFieldMetadata("DISCOUNT", RfcDataType.INT4));
            var item = new RfcStructureMetadata("ZITEM", new RfcFieldMetadata("MATNR", RfcDataType.CHAR, 18),
                new RfcFieldMetadata("QUANTITY", RfcDataType.INT4), new RfcFieldMetadata("PRICE", RfcDataType.FLOAT));
            var summary = new RfcStructureMetadata("ZSUMMARY", new RfcFieldMetadata("CUSTOMER", RfcDataType.CHAR, 10), new RfcFieldMetadata("DUE", RfcDataType.DATE));
            var metadata = new RfcFunctionMetadata(FUNCTION, "Total of an order");
            metadata.AddParameter(new RfcParameterMetadata("CUSTOMER", RfcDirection.IMPORT, RfcDataType.CHAR, 10));
            // The trailing true makes ORDER_DATE optional, and the metadata test reads this back
            // as Elements[1].Optional.
            metadata.AddParameter(new RfcParameterMetadata("ORDER_DATE", RfcDirection.IMPORT, RfcDataType.DATE, 8, true));
            metadata.AddParameter(new RfcParameterMetadata("HEADER", RfcDirection.IMPORT, header));
            metadata.AddParameter(new RfcParameterMetadata("ITEMS", RfcDirection.TABLES, new RfcTableMetadata("ZITEMS", item)));
            metadata.AddParameter(new RfcParameterMetadata("TOTAL", RfcDirection.EXPORT, RfcDataType.FLOAT));
            metadata.AddParameter(new RfcParameterMetadata("ITEM_COUNT", RfcDirection.EXPORT, RfcDataType.NUM, 6));
            metadata.AddParameter(new RfcParameterMetadata("SUMMARY", RfcDirection.EXPORT, summary));
            metadata.AddException(new RfcExceptionMetadata("NO_ITEMS", "The order has no items"));
            // Worked example for the Execute test: 2 × 10.5 + 1 × 4 = 25, and with DISCOUNT 10 the
            // total is 25 × 90 / 100 = 22.5. ITEM_COUNT is 2, and the due date is 30 days after
            // ORDER_DATE.
            system.AddFunction(metadata, function =>
            {
                IRfcTable items = function.GetTable("ITEMS");
                // An empty ITEMS table raises the NO_ITEMS ABAP exception, which the last test
                // expects.
                if (items.RowCount == 0)
                    throw new RfcAbapException("NO_ITEMS", "The order has no items");
                double total = 0;
                for (items.CurrentIndex = 0; items.CurrentIndex < items.RowCount; items.CurrentIndex++)
                    total += items.CurrentRow["QUANTITY"].GetInt() * items.CurrentRow["PRICE"].GetDouble();
                function.SetValue("TOTAL", total * (100 - function.GetStructure("HEADER")["DISCOUNT"].GetInt()) / 100);
                function.SetValue("ITEM_COUNT", items.RowCount);
                function.GetStructure("SUMMARY").SetValue("CUSTOMER", function.GetString("CUSTOMER"));
                function.GetStructure("SUMMARY").SetValue("DUE", DateTime.Parse(function.GetString("ORDER_DATE")).AddDays(30));
            });
            system.Start();

            // The configuration object goes through GetConfigurationDictionary before
            // GetConnection. The connection is opened once here, before any test builds a command.
            connections = injector.GetInstance<IConnectionProvider>();
            connection = connections.GetConnection(connections.GetConfigurationDictionary(new ConfigurationConector
            {
                ConfigurationName = "TEST", AppServerHost = "sap-test-host", Client = "100", UserName = "user", Password = "secret",
                SystemNumber = "00", Language = "EN", PoolSize = "1", PeakConnectionsLimit = "2", ConnectionIdleTimeout = "60"
            }));
            connections.OpenConnection(connection);
        }

        public void Dispose()
        {
            // Releases in the reverse order of setup: connection, then destination configuration,
            // then the system.
            connections.DisposeConnection(connection);
            connections.DisposeDestinationConfiguration();
            system.Stop();
        }

        /// <summary>
        /// Every input is given as text or a DataTable: the date as a string, and the header as a
        /// one-row table whose columns are named after the structure's fields. Converting these to
        /// the RFC types is left to the command layer, and the Execute test reads ORDER_DATE back
        /// as a DateTime.
        /// </summary>
        private ISapCommand Command(DataTable items)
        {
            var commands = injector.GetInstance<ICommandProvider>();
            ISapCommand command = commands.GetCommand(FUNCTION, connection);
            commands.AddParameter(command, "CUSTOMER", "ACME");
            commands.AddParameter(command, "ORDER_DATE", "2024-05-01");
            var header = new DataTable();
            header.Columns.Add("CURRENCY");
            header.Columns.Add("DISCOUNT");
            header.Rows.Add("EUR", "10");
            commands.AddParameter(command, "HEADER", header);
            commands.AddParameter(command, "ITEMS", items);
            return command;
        }

        /// <summary>
        /// Each row gives MATNR, QUANTITY and PRICE as strings in column order. With no rows, it
        /// gives the empty table that triggers NO_ITEMS.
        /// </summary>
        private static DataTable Items(params object[][] rows)
        {
            var items = new DataTable();
            items.Columns.Add("MATNR");
            items.Columns.Add("QUANTITY");
            items.Columns.Add("PRICE");
            foreach (object[] row in rows)
                items.Rows.Add(row);
            return items;
        }

        [Fact]
        public void TheMetadataGivesEachParameterWithItsDirectionTypeAndFieldsAndTheExceptions()
        {
            // Only metadata is read here, so the empty ITEMS table never runs the handler or
            // raises NO_ITEMS.
            SAPFunction function = injector.GetInstance<ISapCommandLogic>().GetFunctionMetadata(Command(Items()));

            Assert.Equal("Total of an order", function.Description);
            Assert.Equal(new[] { "CUSTOMER", "ORDER_DATE", "HEADER", "ITEMS", "TOTAL", "ITEM_COUNT", "SUMMARY" }, function.Elements.Select(e => e.Name));
            // A TABLES parameter maps to Direction.TABLE. The structure reports SAPType
            // "STRUCTURE" with DataTable as its .NET type, and both the INT4 field and the NUM
            // parameter ITEM_COUNT map to int.
            Assert.Equal(new[] { Direction.IMPORT, Direction.IMPORT, Direction.IMPORT, Direction.TABLE, Direction.EXPORT, Direction.EXPORT, Direction.EXPORT },
                function.Elements.Select(e => e.Direction).ToArray());
            Assert.True(function.Elements[1].Optional);

            FunctionParameter header = function.Elements[2];
            Assert.Equal("STRUCTURE", header.SAPType);
            Assert.Equal(typeof(DataTable), header.TypeDefinition.DotNetType);
            Assert.Equal(new[] { "CURRENCY", "DISCOUNT" }, header.TypeDefinition.Children.Select(c => c.Name));
            Assert.Equal(typeof(int), header.TypeDefinition.Children[1].DotNetType);

            FunctionParameter items = function.Elements[3];
            Assert.Equal("TABLE", items.SAPType);
            Assert.Equal(new[] { "MATNR", "QUANTITY", "PRICE" }, items.TypeDefinition.Children.Select(c => c.Name));
            Assert.Equal(typeof(int), function.Elements[5].TypeDefinition.DotNetType);

            Assert.Equal("NO_ITEMS", function.Exceptions.Single().Key);
            Assert.Equal("The order has no items", function.Exceptions.Single().Documentation);
        }

        [Fact]
        public void ExecuteSetsScalarStructureAndTableInputsAndReadsBackEveryParameter()
        {
            // Two rows, so the handler gives a total of 22.5, compared to 6 decimal places because
            // it is floating-point arithmetic.
            List<SAPParameterValue> values = injector.GetInstance<ISapCommandLogic>().Execute(Command(Items(new object[] { "M-01", "2", "10.5" }, new object[] { "M-02", "1", "4" })));
            Func<string, object> value = name => values.Single(v => v.FunctionElement.Name == name).Value;

            Assert.Equal(22.5, (double)value("TOTAL"), 6);
            Assert.Equal(2, value("ITEM_COUNT"));
            Assert.Equal("ACME", value("CUSTOMER"));
            Assert.Equal(new DateTime(2024, 5, 1), value("ORDER_DATE"));

            var summary = (DataTable)value("SUMMARY");
            Assert.Equal("ACME", summary.Rows[0]["CUSTOMER"]);
            Assert.Equal(new DateTime(2024, 5, 31), summary.Rows[0]["DUE"]);

            var items = (DataTable)value("ITEMS");
            Assert.Equal(new[] { "M-01", "M-02" }, items.Rows.Cast<DataRow>().Select(r => r["MATNR"]));
            // Table rows come back typed, QUANTITY as int and PRICE as double, even though they
            // were passed in as strings.
            Assert.Equal(2, items.Rows[0]["QUANTITY"]);
            Assert.Equal(10.5, items.Rows[0]["PRICE"]);
        }

        [Fact]
        public void AnAbapExceptionOfTheFunctionComesBackAsAbapExceptionWithItsKey()
        {
            // Execute wraps the RfcAbapException: Key holds the exception's name and
            // InnerException holds the original exception.
            var error = Assert.Throws<ABAPException>(() => injector.GetInstance<ISapCommandLogic>().Execute(Command(Items())));

            Assert.Equal("NO_ITEMS", error.Key);
            Assert.IsType<RfcAbapException>(error.InnerException);
        }
    }
}
