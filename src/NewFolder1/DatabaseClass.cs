/*
 * Wraps one SQL Server Compact database file behind a single lazily created instance and runs SQL
 * text built by callers. Reads fill a DataTable through a data adapter. The write methods open the
 * shared connection if needed, execute the statement and close it again. ReadWriteData picks
 * between these two paths by whether a table is passed, and reports the outcome as a bool instead
 * of throwing. All methods share the one connection, and each read replaces the adapter field.
 */
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace 串口测试.NewFolder1
{
    class DatabaseClass
    {
        private static DatabaseClass _DatabaseClass = null;

        /// <summary>
        /// Creates the instance on the first call and hands back that same object on every later
        /// call.
        /// </summary>
        public static DatabaseClass GetInstance()
        {
            if (_DatabaseClass == null)
            {
                _DatabaseClass = new DatabaseClass();
            }

            return _DatabaseClass;
        }

        #region 连接成员变量
        /// <summary>
        /// The provider replaces |DataDirectory| with the application's data directory setting when
        /// the connection opens.
        /// </summary>
        SqlCeConnection conn = new SqlCeConnection(@"Data Source=|DataDirectory|\Database.sdf");
        SqlCeDataAdapter sda = new SqlCeDataAdapter();
        #endregion

        #region 增删改查方法

        #region 查询语句
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="pcmdtxt">查询语句</param>
        /// <param name="pdt">返回表</param>
        public void QueryData(string pcmdtxt, out DataTable pdt)
        {
            pdt = new DataTable();
            // Fill opens the closed connection itself and closes it again afterwards, so no Open
            // call is needed here; the rows go into the newly created table.
            sda = new SqlCeDataAdapter(pcmdtxt, conn);
            sda.Fill(pdt);
        }
        #endregion

        #region 增加记录
        /// <summary>
        /// 增加记录
        /// </summary>
        /// <param name="pcmdtxt">增加语句</param>
        public void AddData(string pcmdtxt)
        {
            // Opening an already open connection throws, so the state is checked first.
            if (conn.State != ConnectionState.Open) conn.Open();
            SqlCeCommand sqlCommand = new SqlCeCommand(pcmdtxt, conn);
            sqlCommand.ExecuteNonQuery();
            conn.Close();
        }
        #endregion

        #region 修改记录
        /// <summary>
        /// 修改单条记录
        /// </summary>
        /// <param name="pcmdtxt">修改单条记录语句</param>
        public void ModifyOneData(string pcmdtxt)
        {
            if (conn.State != ConnectionState.Open) conn.Open();
            SqlCeCommand cmmd = new SqlCeCommand();
            cmmd.CommandType = CommandType.Text;
            cmmd.CommandText = pcmdtxt;
            cmmd.Connection = this.conn;
            cmmd.ExecuteNonQuery();
            conn.Close();
        }
        #endregion

        #region 删除记录
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="pcmdtxt">删除数据语句</param>
        public void DeleteAllData(string pcmdtxt)
        {
            if (conn.State != ConnectionState.Open) conn.Open();
            SqlCeCommand cmmd = new SqlCeCommand();
            cmmd.CommandType = CommandType.Text;
            cmmd.CommandText = pcmdtxt;
            cmmd.Connection = this.conn;
            cmmd.ExecuteNonQuery();
            conn.Close();
        }
        #endregion

        #region 读或写
        /// <summary>
        /// 读或写方法
        /// </summary>
        /// <param name="pcmdtxt">SQL语句</param>
        /// <param name="pdt">如果写操作,pdt为null;读操作,pdt为new出来的DataTable</param>
        /// <returns>返回本次操作结果bool</returns>
        public bool ReadWriteData(string pcmdtxt, DataTable pdt)
        {
            try
            {
                if (pdt == null)
                {
                    ////如果是删除或者添加操作
                    if (conn.State != ConnectionState.Open) conn.Open();
                    SqlCeCommand cmmd = new SqlCeCommand();
                    cmmd.CommandType = CommandType.Text;
                    cmmd.CommandText = pcmdtxt;
                    cmmd.Connection = this.conn;
                    // This path leaves the connection open; the State checks in the other methods
                    // then reuse it.
                    cmmd.ExecuteNonQuery();


                }
                else
                {
                    ////如果是读操作
                    sda = new SqlCeDataAdapter(pcmdtxt, conn);

                    sda.Fill(pdt);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #endregion

  
    }


}
