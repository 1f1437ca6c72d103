/*
 * Creates the WMSSystem SQL Server database on first run, then builds its tables and a view.
 * CreateSqlDBAndData makes the data folder under PubClass.AppRunAddress and asks the Master
 * connection whether the database exists. Only when it is missing does it issue CREATE DATABASE
 * with files in that folder and call NewCreateDB. NewCreateDB sends four guarded batches through
 * the WMSSystem connection, and each batch skips objects that already exist. Exceptions on the
 * creation path are caught and discarded, so callers get no signal of success or failure.
 */
using System;
using System.Data;
using RalmevelIISManger;
using System.Text;

namespace MelviVio
{
    /// <summary>
    /// 创建海外仓系统数据库
    /// </summary>
    public class CreateWltWmsSystemDatabase
    {
        public CreateWltWmsSystemDatabase()
        {
        }

        // ========================================
        // 创建数据库和数据表
        // ========================================
        public void CreateSqlDBAndData()
        {
            // This path is embedded in CREATE DATABASE, so the SQL Server instance interprets it,
            // not this process.
            string databaseFolder = PubClass.AppRunAddress + "\\Database\\WltWMSSystem";
            
            if (!System.IO.Directory.Exists(databaseFolder))
            {
                // CreateDirectory also creates any missing parent folders, and the folder has to
                // exist before CREATE DATABASE places files in it.
                System.IO.Directory.CreateDirectory(databaseFolder);
            }
            
            // If the existence query fails or its result cannot be parsed, the exception is
            // swallowed and nothing is created.
            try
            {
                // The count is 0 or 1, because database names are unique on a server.
                string selsql = "Select count(*) From master..sysdatabases where name = 'WMSSystem'";
                DataSet dataSet = SQLDBManger.getDbHelper("Master").Query(selsql);
                
                // Only a missing database leads to creation. When WMSSystem already exists,
                // NewCreateDB is not called, so this path neither creates nor extends any tables.
                if (int.Parse(dataSet.Tables[0].Rows[0][0].ToString()) == 0)
                {
                    string dbName = "WMSSystem";
                    // Doubling single quotes keeps a path such as C:\Bob's\Data inside the SQL
                    // string literal, written as C:\Bob''s\Data.
                    string sqlPath = databaseFolder.Replace("'", "''");
                    string[] parts = new string[5];
                    // Format replaces {0} with dbName, giving the logical names WMSSystem and
                    // WMSSystem_log. Sizes are in MB by SQL Server default: the data file starts
                    // at 10, caps at 30 and grows by 10%, and the log starts at 3.5, caps at 10
                    // and grows by 1.
                    parts[0] = "CREATE DATABASE WMSSystem ON ( NAME = {0},FILENAME = '";
                    parts[1] = sqlPath;
                    parts[2] = "\\WMSSystem.mdf',SIZE = 10,MAXSIZE = 30,FILEGROWTH = 10%) LOG ON (NAME = {0}_log,FILENAME = '";
                    parts[3] = sqlPath;
                    parts[4] = "\\WMSSystem.ldf',SIZE = 3.5,MAXSIZE = 10,FILEGROWTH = 1)";
                    string createsql = string.Format(string.Concat(parts), dbName);
                    
                    try
                    {
                        // Tables are built only after CREATE DATABASE returns without throwing.
                        // The boolean from NewCreateDB is ignored, and an exception from either
                        // call is discarded.
                        SQLDBManger.getDbHelper("Master").ExecuteSql(createsql);
                        NewCreateDB();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        // ========================================
        // 新建表
        // ========================================
        private bool NewCreateDB()
        {
            // Each object gets its own StringBuilder and batch, and the USE prefix names the
            // target database explicitly inside the batch text.
            StringBuilder sb = new StringBuilder();
            
            // UserInfo 表
            sb.Append("USE WMSSystem; ");
            // The sysobjects guard skips the CREATE on a rerun when UserInfo already exists.
            sb.Append("IF NOT EXISTS(select * from dbo.sysobjects where id = OBJECT_ID('UserInfo') and objectproperty(id,'IsUserTable') = 1) ");
            sb.Append("Create table UserInfo( workId varchar(16) not null Constraint PK_UserInfo PRIMARY KEY, userNum varchar(64) null, userName varchar(64) null, dept varchar(64) null, jobCate varchar(16) null, entryTime datetime null, workStatus varchar(16) null, jobTitle varchar(64) null, isDelete varchar(2) null ) ON [PRIMARY] ");
            // Each of the following statements adds one column to UserInfo when syscolumns has no
            // row with the quoted name, so an existing UserInfo that lacks some of these columns
            // gains them.
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='WorkID ')   BEGIN   ALTER   TABLE   UserInfo   ADD   WorkID   varchar(16)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='workId ')   BEGIN   ALTER   TABLE   UserInfo   ADD   workId   varchar(16)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='userNum ')   BEGIN   ALTER   TABLE   UserInfo   ADD   userNum   varchar(64)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='UserName ')   BEGIN   ALTER   TABLE   UserInfo   ADD   UserName   varchar(64)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='userName ')   BEGIN   ALTER   TABLE   UserInfo   ADD   userName   varchar(64)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='Dept ')   BEGIN   ALTER   TABLE   UserInfo   ADD   Dept   varchar(64)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='dept ')   BEGIN   ALTER   TABLE   UserInfo   ADD   dept   varchar(64)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='JobCate ')   BEGIN   ALTER   TABLE   UserInfo   ADD   JobCate   varchar(16)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='jobCate ')   BEGIN   ALTER   TABLE   UserInfo   ADD   jobCate   varchar(16)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='EntryTime ')   BEGIN   ALTER   TABLE   UserInfo   ADD   EntryTime   datetime   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='entryTime ')   BEGIN   ALTER   TABLE   UserInfo   ADD   entryTime   datetime   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='WorkStatus ')   BEGIN   ALTER   TABLE   UserInfo   ADD   WorkStatus   varchar(16)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='workStatus ')   BEGIN   ALTER   TABLE   UserInfo   ADD   workStatus   varchar(16)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='JobTitle ')   BEGIN   ALTER   TABLE   UserInfo   ADD   JobTitle   varchar(64)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='jobTitle ')   BEGIN   ALTER   TABLE   UserInfo   ADD   jobTitle   varchar(64)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='IsDelete ')   BEGIN   ALTER   TABLE   UserInfo   ADD   IsDelete   varchar(2)   END ");
            sb.Append("IF NOT EXISTS(SELECT   1   FROM   syscolumns   WHERE   id=OBJECT_ID('UserInfo')   AND   name='isDelete ')   BEGIN   ALTER   TABLE   UserInfo   ADD   isDelete   varchar(2)   END ");
            // Each later batch overwrites ret, so only the final batch's result reaches the return
            // value.
            int ret = SQLDBManger.getDbHelper("WMSSystem").ExecuteSql(sb.ToString());

            // FunctionBar 表
            sb = new StringBuilder(); 
            sb.Append("USE WMSSystem; ");
            sb.Append("IF NOT EXISTS(select * from dbo.sysobjects where id = object_id('FunctionBar') and OBJECTPROPERTY(id,'IsUserTable') = 1) ");
            // FunctionBar, RoleFunctionList and FilterRowFunction are created here with no primary
            // key or unique constraint, so rows with the same id are accepted.
            sb.Append("Create table FunctionBar(id varchar(64) not null, version varchar(64) null, barName1 varchar(64) null, barName2 varchar(64) null, barType varchar(16) null, barPath nvarchar(256) null, barIndex varchar(64) null, barStructure varchar(64) null, barShow varchar(64) null, memo varchar (364) null,remo1 varchar(64) null,remo2 varchar(128) null) ON [PRIMARY] ");
            ret = SQLDBManger.getDbHelper("WMSSystem").ExecuteSql(sb.ToString());

            // RoleFunctionList 表
            sb = new StringBuilder();
            sb.Append("USE WMSSystem; ");
            sb.Append("IF NOT EXISTS(select * from dbo.sysobjects where id = object_id('RoleFunctionList') and OBJECTPROPERTY(id,'IsUserTable') = 1) ");
            // RoleFunctionList has the same columns as FilterRowFunction, plus the ButtonCode,
            // ButtonType and JSButtonCode columns.
            sb.Append("Create table RoleFunctionList(id varchar(64) not null, version varchar(64) null, Hospitalcode nvarchar(512) null,nav1 nvarchar(128) null,nav2 nvarchar(128) null, ParentCode nvarchar(128) null, FormCode nvarchar(128) null, ButtonCode nvarchar(128) null, ButtonType nvarchar(128) null, JSButtonCode nvarchar(128) null,DataRange nvarchar(128) null,RelationList nvarchar(128) null,Memo nvarchar(255) null) ON [PRIMARY] ");
            ret = SQLDBManger.getDbHelper("WMSSystem").ExecuteSql(sb.ToString());

            // FilterRowFunction 表
            sb = new StringBuilder();
            sb.Append("USE WMSSystem; ");
            sb.Append("IF NOT EXISTS(select * from dbo.sysobjects where id = object_id('FilterRowFunction') and OBJECTPROPERTY(id,'IsUserTable') = 1) ");
            sb.Append("Create table FilterRowFunction(id varchar(64) not null, version varchar(64) null, Hospitalcode nvarchar(512) null,nav1 nvarchar(128) null,nav2 nvarchar(128) null, ParentCode nvarchar(128) null, FormCode nvarchar(128) null, DataRange nvarchar(128) null,RelationList nvarchar(128) null,Memo nvarchar(255) null) ON [PRIMARY] ");
            ret = SQLDBManger.getDbHelper("WMSSystem").ExecuteSql(sb.ToString());

            // ZTCode 表及主题视图 ZTInfo
            sb = new StringBuilder();
            sb.Append("USE WMSSystem; ");
            sb.Append("IF NOT EXISTS(select * from dbo.sysobjects where id = object_id('ZTCode') and OBJECTPROPERTY(id,'IsUserTable') = 1) ");
            // Identity(1,1) assigns ID values starting at 1 and stepping by 1, so inserts normally
            // leave ID out.
            sb.Append("Create table ZTCode(ID int identity(1,1) not null Constraint PK_ZTCode PRIMARY KEY, zt_name nvarchar(128) null, WebName nvarchar(128) null, MainPath nvarchar(256) null) ON [PRIMARY] ");
            // CREATE VIEW 必须是批处理的第一条语句，所以经 EXEC 执行
            sb.Append("IF NOT EXISTS(select * from dbo.sysobjects where id = object_id('ZTInfo') and OBJECTPROPERTY(id,'IsView') = 1) ");
            // The view lists its four columns explicitly, so columns later added to ZTCode do not
            // appear in ZTInfo until the view is redefined.
            sb.Append("EXEC('Create view ZTInfo as select ID, zt_name, WebName, MainPath from ZTCode') ");
            ret = SQLDBManger.getDbHelper("WMSSystem").ExecuteSql(sb.ToString());

            // Returns true when the ZTCode batch's ExecuteSql result is nonzero. Results from the
            // UserInfo, FunctionBar and RoleFunctionList batches play no part.
            return ret != 0;
        }
    }
}
