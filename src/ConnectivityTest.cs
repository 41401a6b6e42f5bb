using System;

namespace PocketCatalogue
{
    public class ConnectivityTest
    {
        public ConnectivityTest()
        {
        }
	public bool IsWebAccessible()
	{
		System.Net.HttpWebRequest	myWebRequest;
		System.Net.HttpWebResponse	myWebResponse;
		// Any reachable public site would do; a 200 reply from it counts as internet access.
		string strTest = "http://www.microsoft.com/";
		bool	bResult = false;

		// Every failure, including a timeout after 10000 ms, ends in false instead of an
		// exception.
		try
		{
			//create webrequest	
			myWebRequest = (System.Net.HttpWebRequest)
			System.Net.WebRequest.Create(strTest);
			//set the time out to 10 seconds
			myWebRequest.Timeout = 10000; 
			//create Response		
			myWebResponse = (System.Net.HttpWebResponse)myWebRequest.GetResponse();
			// Just to be on the safe side check if the HttpStauts is OK..
			if (myWebResponse.StatusCode == System.Net.HttpStatusCode.OK)
			{
				//No worries the user is connected
				bResult = true;
			}	
			myWebResponse.Close();
		}
		catch(System.Net.WebException)
		{
			bResult = false;
		}	
		catch(Exception)
		{
			bResult = false;
		}	
		finally 
		{
			// A response that was read is closed above, which frees its connection.
			myWebRequest = null;
			myWebResponse = null;
		}
		return bResult;
	}
    }
}
