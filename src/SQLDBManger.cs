/*
 * Each getDbHelper call builds a new connection string from PubClass's current static values. A
 * change to those fields affects only helpers created afterwards. Query and ExecuteSql each open
 * and dispose their own connection per call, so no connection is shared between calls.
 */
using System.Data;
using System.Data.SqlClient;
using MelviVio;

namespace RalmevelIISManger
{
    /// <summary>
    /// 数据库访问类
    /// </summary>
    public class SQLDBManger
    {
        /// <summary>
        /// 连接字符串
        /// </summary>
        internal string connectionString;

        /// <summary>
        /// 获取数据库帮助对象：Master 为服务器的 master 库，WMSSystem 与 DefaultServer 为系统库 WMSSystem
        /// </summary>
        /// <param name="dbName">数据库名称</param>
        public static SQLDBManger getDbHelper(string dbName)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = PubClass.SQLIp;
            // Only the exact, case-sensitive string "Master" selects master. Every other name,
            // such as "DefaultServer", "WMSSystem" or "master", gets WMSSystem.
            builder.InitialCatalog = dbName == "Master" ? "master" : "WMSSystem";
            builder.UserID = PubClass.SQLSa;
            builder.Password = PubClass.SQLPwd;
            SQLDBManger helper = new SQLDBManger();
            helper.connectionString = builder.ConnectionString;
            return helper;
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(SQLString, connection);
                // With no parameters passed, cmdParms is an empty array, so nothing is added.
                cmd.Parameters.AddRange(cmdParms);
                DataSet ds = new DataSet();
                // Fill opens and closes the closed connection itself, which is why Query never
                // calls Open.
                new SqlDataAdapter(cmd).Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(SQLString, connection);
                cmd.Parameters.AddRange(cmdParms);
                // ExecuteNonQuery needs an open connection, unlike Fill above.
                connection.Open();
                // Returns the affected row count, e.g. 1 for a single-row insert or update. The
                // using block disposes the connection after the value is returned.
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
