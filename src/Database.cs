using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.Data.Common;
using System.IO;


namespace PocketCatalogue
{
    /// <summary>
    /// Wraps one SQL Server Compact file, opening a single connection lazily on first use and
    /// keeping it open until the file is deleted.
    /// </summary>
    public class Database
    {

        private string _databaseName;
        private string _pathToDatabase;

        public string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }
        
        public string PathToDatabase
        {
            get { return _pathToDatabase; }
            set { _pathToDatabase = value; }
        }

        private System.Data.SqlServerCe.SqlCeConnection conn = null;

        //constructor
        public Database()
        {
            // empty
        }//end constructor

        //overloaded constructor
        public Database(string sPath,string sDatabaseName)
        {
            // The path is joined to the name with no separator, so it must end with a backslash,
            // for example "\My Documents\" plus "Catalogue.sdf".
            _pathToDatabase = sPath;
            _databaseName = sDatabaseName;
        }

        //create database
public void CreateDB()
{
    //if db does not exist
    if (!File.Exists(_pathToDatabase + _databaseName))
    {
        //create db
        SqlCeEngine engine = new SqlCeEngine("Data Source = " + _pathToDatabase + _databaseName);
        // Tables are only made for a brand new file, so a file that already exists keeps whatever
        // schema it has.
        engine.CreateDatabase();
        engine = null;
        CreateTables();
    }//end if
}//end CreateDB

//Delete database
public void DeleteDB()
{
    //if file db  exist
    if (File.Exists(_pathToDatabase + _databaseName))
    {
        //close the connection first, which holds the file
        if (conn != null)
        {
            conn.Close();
        }
        //Delete db
        File.Delete(_pathToDatabase + _databaseName);
    }//end if
}//end DeleteDB

//create tables
public void CreateTables()
{
    //check if conn is null or not open
    if (conn == null || conn.State != ConnectionState.Open)
    {
        //get connected
        GetConnected();
        // A new connection is made and opened whenever none is open; later calls reuse it.
        conn.Open();
    }//end if

    try
    {
        // The tables have no keys or constraints, so duplicate DiscID and AlbumID values are
        // accepted.
        string sSqlString = "CREATE TABLE Albums ( DiscID int, AlbumID int, ArtistName nvarchar(254), AlbumName nvarchar(254), Genre nvarchar(45) )";

        //get a command object from the connection
        SqlCeCommand cmd = conn.CreateCommand();
        cmd.CommandText = sSqlString;

        //run the command
        cmd.ExecuteNonQuery();

        // If the Albums step fails, the catch skips this step too, leaving Discs uncreated.
        sSqlString = "CREATE TABLE Discs ( DiscID int, DiscNumber int, DiscName nvarchar(45), HasLabel int )";

        cmd = conn.CreateCommand();
        cmd.CommandText = sSqlString;
        cmd.ExecuteNonQuery();
 
    }
    catch (SqlCeException e)
    {
        MessageBox.Show(e.Message, "DB Error");
    }

}//end CreateTables


//insert data into tables
public void InsertDummyData()
{
    //check if conn is null or not open
    if (conn == null || conn.State != ConnectionState.Open)
    {
        //get connected
        GetConnected();
        conn.Open();
    }//end if

    try
    {
        // Running this twice adds duplicate rows, since nothing stops repeated inserts.
        string sSqlString = "INSERT INTO Discs (DiscID,DiscNumber,DiscName,HasLabel) VALUES (1,1,'Alternative',1) ";

        //get a command object from the connection
        SqlCeCommand cmd = conn.CreateCommand();
        cmd.CommandText = sSqlString;

        //run the command
        cmd.ExecuteNonQuery();

        sSqlString = "INSERT INTO Albums (DiscID,AlbumID,ArtistName, AlbumName,Genre) VALUES (1,1,'AAA', 'BBB', 'Rock') ";

        //get a command object from the connection
        cmd = conn.CreateCommand();
        cmd.CommandText = sSqlString;

        //run the command
        cmd.ExecuteNonQuery();

        sSqlString = "INSERT INTO Albums (DiscID,AlbumID,ArtistName, AlbumName,Genre) VALUES (1,2,'BBB', 'CCC', 'Funk') ";

        //get a command object from the connection
        cmd = conn.CreateCommand();
        cmd.CommandText = sSqlString;

        //run the command
        cmd.ExecuteNonQuery();
    }
    catch (SqlCeException e)
    {
        MessageBox.Show(e.Message, "DB Error");
    }

}//end insert


//Setup connection
private void GetConnected()
{
    // Only builds the connection; callers must open it themselves.
    conn = new SqlCeConnection("Data Source = " + _pathToDatabase + _databaseName);
       
}//end GetConnected



//method to return a dataset with data for datagrid
public DataSet ReturnFilledDataSet(DataGrid dg, string sSqlString)
{
    DataSet resultDataSet = new DataSet();
    
    //check if conn is null or not open
    if (conn == null || conn.State != ConnectionState.Open)
    {
        //get connected
        GetConnected();
        conn.Open();
    }//end if


    try
    {
        SqlCeDataAdapter dataAdapter = new SqlCeDataAdapter(sSqlString, conn);
        // The result table is always named "Albums", whatever query was run.
        dataAdapter.Fill(resultDataSet, "Albums");
        dataAdapter.Dispose();

        return resultDataSet;
    }
    catch (SqlCeException sqlException)
    {
        MessageBox.Show(sqlException.Message, "ReturnFilledDataSet - DB Error");
        // On error the caller gets an empty DataSet rather than an exception.
        return resultDataSet;
    }

}//end ReturnFilledDataSet


//method to execute scalar query return int.
public int ReturnInt32FromDatabaseQuery(string sSqlString)
{
    int iResult = 0;

    //check if conn is null or not open
    if (conn == null || conn.State != ConnectionState.Open)
    {
        //get connected
        GetConnected();
        conn.Open();
    }//end if

    SqlCeDataReader dataReader = null;

    try
    {
        SqlCeCommand cmd = new SqlCeCommand(sSqlString, conn);
        dataReader = cmd.ExecuteReader();

        // Only the first column of the first row is read; a query returning no rows gives 0.
        if (dataReader.Read())
        {
            iResult = Convert.ToInt32(dataReader[0]);
        }

        return iResult;
    }
    catch (SqlCeException sqlException)
    {
        // An error shows a message and returns 0, which callers cannot tell apart from a real
        // count of zero.
        MessageBox.Show(sqlException.Message, "ReturnInt32FromDatabaseQuery - DB Error");
        return iResult;
    }
    finally
    {
        if (dataReader != null)
        {
            dataReader.Close();
        }
    }

}//end ReturnInt32FromDatabaseQuery


//method to execute the Sql statement.
public int ExecuteSqlStatement(string sSqlString)
{
    int iResult = 0;

    //check if conn is null or not open
    if (conn == null || conn.State != ConnectionState.Open)
    {
        //get connected
        GetConnected();
        conn.Open();
    }//end if

    try
    {
        //get a command object from the connection
        SqlCeCommand cmd = new SqlCeCommand(sSqlString, conn);
        cmd.CommandText = sSqlString;
        // Returns the number of rows affected, or 0 after a reported error.
        iResult = cmd.ExecuteNonQuery();

        cmd.Dispose();

        return iResult;
    }
    catch (SqlCeException sqlException)
    {
        MessageBox.Show(sqlException.Message, "ExecuteSqlStatement - DB Error");
        return iResult;
    }

}//end ExecuteSqlStatement

    }//end class
}//end namespace
