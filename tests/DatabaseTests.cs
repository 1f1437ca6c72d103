/*
 * Both tests set PubClass's static connection fields. The first checks that database creation
 * still makes its folder under AppRunAddress and returns without throwing when no server is
 * reachable. The second checks how getDbHelper turns a name and the credentials into a connection
 * string.
 */
using System.Data.SqlClient;
using System.IO;
using RalmevelIISManger;
using Xunit;

namespace MelviVio.Tests
{
    // 两个测试都改写 PubClass 的静态字段，放在同一个类中依次运行
    public class DatabaseTests
    {
        [Fact]
        public void CreateSqlDBAndData_NoServer_CreatesFolderAndReturns()
        {
            // A random temp folder means no earlier run can already have created the directory.
            PubClass.AppRunAddress = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The data source uses SqlClient's "host,port" form, here the local machine on port 1.
            PubClass.SQLIp = "127.0.0.1,1";
            PubClass.SQLSa = "sa";
            PubClass.SQLPwd = "pwd";

            new CreateWltWmsSystemDatabase().CreateSqlDBAndData();

            // The test fails if CreateSqlDBAndData throws, so this also checks that a failed
            // connection is handled inside it.
            Assert.True(Directory.Exists(PubClass.AppRunAddress + "\\Database\\WltWMSSystem"));
        }

        [Fact]
        public void getDbHelper_NamePicksDatabase()
        {
            PubClass.SQLIp = "dbserver";
            PubClass.SQLSa = "sa";
            PubClass.SQLPwd = "pwd";

            SqlConnectionStringBuilder master = new SqlConnectionStringBuilder(SQLDBManger.getDbHelper("Master").connectionString);
            Assert.Equal("master", master.InitialCatalog);
            Assert.Equal("dbserver", master.DataSource);
            Assert.Equal("sa", master.UserID);
            Assert.Equal("pwd", master.Password);
            Assert.Equal("WMSSystem", new SqlConnectionStringBuilder(SQLDBManger.getDbHelper("WMSSystem").connectionString).InitialCatalog);
            // Both non-"Master" names end up in the same WMSSystem catalog.
            Assert.Equal("WMSSystem", new SqlConnectionStringBuilder(SQLDBManger.getDbHelper("DefaultServer").connectionString).InitialCatalog);
        }
    }
}
