namespace meltavex
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.ApplicationBlocks.Data;
	public class adserver1 : System.Web.UI.Page
	{

		#region Database
		/// <summary>
		/// Returns the stored click count at index 0 and target address at index 1, both as strings
		/// from the procedure's output parameters.
		/// </summary>
		private string [] GetAdClicks()
		{
			SqlParameter [] parameters = new SqlParameter [3];
			parameters[0] = new SqlParameter ("@id", SqlDbType.Int);
			parameters[0].Value = Request.Params["ID"];
			parameters[1] = new SqlParameter ("@clickcount", SqlDbType.Int);
			parameters[1].Direction = ParameterDirection.Output;
			parameters[2] = new SqlParameter ("@url", SqlDbType.VarChar, 100);
			parameters[2].Direction = ParameterDirection.Output;

			try
			{
				// Output values are only readable after the procedure has run, so the array is
				// built afterwards.
				SqlHelper.ExecuteNonQuery (System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"], CommandType.StoredProcedure, "GetAdClicks", parameters);
				string [] retVal = new string [2];
				retVal [0]=parameters[1].Value.ToString();
				retVal [1]=parameters[2].Value.ToString();
				return retVal;
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Adds one to the click count for the same ID, with the visitor's address and the current
		/// time; the database adds the one itself, so clicks at the same time are not lost.
		/// </summary>
		private void SaveAdClicks(int num) 
		{
			SqlParameter [] parameters = new SqlParameter [4];
			parameters[0] = new SqlParameter ("@id", SqlDbType.Int);
			parameters[0].Value = Request.Params["ID"];
			parameters[1] = new SqlParameter ("@clickcount", SqlDbType.Int);
			parameters[1].Value = num;
			parameters[2] = new SqlParameter ("@ipaddress", SqlDbType.VarChar, 30);
			parameters[2].Value = Request.ServerVariables.Get("REMOTE_ADDR").ToString();
			parameters[3] = new SqlParameter ("@clickdate", SqlDbType.DateTime);
			parameters[3].Value = DateTime.Now.ToString();

			try
			{
				SqlHelper.ExecuteNonQuery (System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"], CommandType.StoredProcedure, "SaveAdClicks", parameters);
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request counts a click; a postback neither saves nor redirects.
			if(!this.IsPostBack)
			{
				//Increment the click count is our database and redirect browser to new location
				string [] retVal = GetAdClicks();
				// Parse throws FormatException when the stored count is empty or not numeric; a
				// null output value becomes an empty string in GetAdClicks, so it lands here too.
				SaveAdClicks(int.Parse(retVal[0]) + 1);
				// Redirect ends the response by throwing ThreadAbortException, so nothing after
				// this line runs.
				Response.Redirect (retVal[1]);
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
