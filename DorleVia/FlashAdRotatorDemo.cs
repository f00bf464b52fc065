using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
namespace DorleVia
{
     //Handles the tracking
     //Gets the flash source attribute from the Advertisement file/database
     //Primarily overrides render() and OnAdCreated() from AdRotator
     public class FlashAdRotatorDemo : System.Web.UI.WebControls.AdRotator
     {      

          #region private methods

		#region usage tracking

          private void CountImpressions(string adid) 
          {
              //For counting impressions- Currently called directly
               string connectionstring = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];	
			SqlParameter[] parameters = new SqlParameter[1];
			parameters[0]= new SqlParameter("@adid", SqlDbType.Int);
			// The id arrives as a string but the parameter is typed Int; a non-numeric Adid fails
			// when the command runs, not here.
			parameters[0].Value= adid;
               try
               {
                     // Runs once per ad creation, so each page request that shows a counted ad
                     // adds one impression.
                     SqlHelper.ExecuteNonQuery(connectionstring, CommandType.StoredProcedure, "CountImpression",parameters);
			}
			catch (Exception ex)
			{
                    // A database failure is thrown back to OnAdCreated, whose catch swallows it,
                    // so a failed count never stops the ad from showing.
                    throw ex;
               }
          }
      
          #endregion

          #endregion

          #region Overridden methods
          
          //Overridden to extract extension attributes from the
          //source file/database before rendering
          protected override void OnAdCreated(AdCreatedEventArgs e)   
          {
               try
               {
                   //Extract the FlashSource tag attribute                 
                    if (e.AdProperties[FlashSourceTag]!=null)
                    {            
                         // The ad's ImageUrl is kept as the movie file only when the Flash
                         // property is present; otherwise the old value stays, but Render then
                         // takes the normal image path.
                         _sFlashSource = e.AdProperties[FlashSourceTag].ToString();
                         // The same ImageUrl field holds the .swf location for Flash ads.
                         _sImageURL = e.ImageUrl  ;  
                    }
                    else
                         _sFlashSource = string.Empty;

                   //Extract the Target attribute
                    if (e.AdProperties["Target"] !=null)                       
                         _target = e.AdProperties["Target"].ToString ();
                    else
                         _target = string.Empty;

                   //Count impressions if the ad properties say so
                    if (e.AdProperties["CountImpressions"] !=null)
                         CountImpressions(e.AdProperties["Adid"].ToString());
               }   
               catch (Exception)
               { 
                  //we can also track an ad FlashAdRotator ad if a flash source doesn't exist, so don't throw error
               }        
               // The base event runs only after the Flash source, target and count step are read,
               // so any handler sees the ad already parsed and Render later uses these field
               // values.
               base.OnAdCreated(e);
          }

          //Overridden to render the Flash or Rotator
          protected override void Render(System.Web.UI.HtmlTextWriter output)
          {
               output.Write ("<script>alert('This page is using the DEMO version of FlashAdRotaror. Order the full version at www.adrotator-vendor.example for only $9.99');</script>"); 
			// AddAttribute only queues the attribute for the next tag begun through this writer;
			// the script above and the Flash markup are written raw and do not take it, so it is
			// queued only for the image link.
			if (_target!="" && _sFlashSource==string.Empty)
				output.AddAttribute ("Target", _target );
               
               //Render Flash if flash source attribute exists, otherwise use default render behaviour of 
               //AdRotator class
               
               if(_sFlashSource==string.Empty)
                    base.Render(output);
               else
               {
                    //Instantiate the flash control and set attributes
                    MyFlash flash = new MyFlash();
                    // The movie URL comes from the ad's ImageUrl; if that is empty,
                    // CreateChildControls in the Flash control throws while rendering.
                    flash.FileUrl = _sImageURL;
                    // Unit values are truncated to whole numbers; an unset Width or Height
                    // leaves the 200 default.
                    if (!this.Width.IsEmpty)
                         flash.Width  =  (int)this.Width.Value;
				if (!this.Height.IsEmpty)
					flash.Height =  (int)this.Height.Value;                    
				
                    //Render the control
                    flash.RenderControl(output);
               }     
		}
        #endregion
  
        #region Variable declarations

        /// <summary>
        /// Name of the ad property that marks an ad as Flash; its presence, not its value, selects
        /// the Flash path.
        /// </summary>
        private static string FlashSourceTag = "Flash";
        private string  _sFlashSource = string.Empty;
        private string _sImageURL = string.Empty;
        private string _target = string.Empty;

        #endregion

        #region Nested Classes

        //Extends the flash class and overrides the Render() method to force the rendering
        //of child controls (which was ignored by the Render metod of the parent)
        private class MyFlash : Flash 
     	{
          	protected override void Render(HtmlTextWriter writer)
           {
                // Building children here creates the literal markup; without it the base Render
                // would write nothing, because nothing else calls CreateChildControls before
                // rendering.
                EnsureChildControls();//force children to be rendered
                base.Render(writer);
          	}
     	}

     	#region Flash Control Code

        //Creates a new flash control configured to display the flash source specified

        private class Flash : Control
        {
            #region Variable Declarations
            /// <summary>
            /// Defaults give a 200 by 200, looping, autoplaying, high-quality movie with no
            /// background colour.
            /// </summary>
            private Color _background = Color.Empty;
            private string _fileUrl = "";
            private int _height = 200;
            private bool _loop = true;
            private bool _menu = true;
            private bool _play = true;
            private FlashQuality _quality = FlashQuality.High;
            private FlashScaling _scaling = FlashScaling.ShowAll;
            private int _width = 200;
            private FlashAlignment _alignment = FlashAlignment.Center;
            private string _baseUrl = "";
            #endregion
        
            #region setting/getting properties

			[Category("Configuration"), Description("")]
			public string FileUrl
			{
				get { return _fileUrl; }
				set { _fileUrl = value; }
			}

			[Category("Display"), Description("")]
			public FlashQuality Quality
			{
				get { return _quality; }
				set { _quality = value; }
			}

			[Category("Display"), Description("")]
			public int Width
			{
				get { return _width; }
				set { _width = value; }
			}

			[Category("Display"), Description("")]
			public int Height
			{
				get { return _height; }
				set { _height = value; }
			}

			[Category("Animation"), Description("")]
			public bool LoopingIsEnabled
			{
				get { return _loop; }
				set { _loop = value; }
			}

			[Category("Animation"), Description("")]
			public bool AutoPlayIsEnabled
			{
				get { return _play; }
				set { _play = value; }
			}

			[Category("Display"), Description("")]
			public bool MenuIsEnabled
			{
				get { return _menu; }
				set { _menu = value; }
			}


			[Category("Configuration"), Description("")]
			public string BaseUrl
			{
				get { return _baseUrl; }
				set { _baseUrl = value; }
			}


			[Category("Display"), Description("")]
			public Color Background
			{
				get { return _background; }
				set { _background = value; }
			}

			[Category("Display"), Description("")]
			public FlashScaling Scaling
			{
				get { return _scaling; }
				set { _scaling = value; }
			}

			[Category("Display"), Description("Specifies the alignment of text.")]
			public FlashAlignment Alignment
			{
				get { return _alignment; }
				set { _alignment = value; }
			}

			//converts the Color to a hex word
			public string GetHexColor()
			{
				string hexColor = "";
				// Empty and Transparent both give an empty BGCOLOR, leaving the background to the
				// player.
				if (_background != Color.Empty && _background != Color.Transparent)
				{
					// strip hex coded RGB values from color type
					String Red = String.Format("{0:x}", _background.R);
					String Green = String.Format("{0:x}", _background.G);
					String Blue = String.Format("{0:x}", _background.B);
					// Each channel is padded to two hex digits, e.g. R=10, G=255, B=0 gives
					// "a","ff","0", then "#0aff00".
					if (Red.Length < 2)
						Red = "0" + Red;
					if (Green.Length < 2)
						Green = "0" + Green;
					if (Blue.Length < 2)
						Blue = "0" + Blue;
					hexColor = "#" + Red + Green + Blue;
				}

				return hexColor;
			}

		     //We manually use this method in stead of simply 
			//writing <PARAM NAME="SALIGN" VALUE="<%= Object.Alignment %>"> becuase the way
			//the one does write the value inside the HTML generated cannot contain string and
			//cannot resolve the enum properly
			private string BuildAlignmentString()
			{
				string alignment = "";
				switch (_alignment)
				{
					case FlashAlignment.Center:
						// Center is written as an empty SALIGN value, which the player treats as
						// centred.
						alignment = "";
						break;
					case FlashAlignment.Left:
						alignment = "l";
						break;
					case FlashAlignment.Right:
						alignment = "r";
						break;
					case FlashAlignment.Top:
						alignment = "t";
						break;
					case FlashAlignment.Bottom:
						alignment = "b";
						break;
					case FlashAlignment.TopRight:
						alignment = "tr";
						break;
					case FlashAlignment.TopLeft:
						alignment = "tl";
						break;
					case FlashAlignment.BottomLeft:
						alignment = "bl";
						break;
					case FlashAlignment.BottomRight:
						alignment = "br";
						break;
				}
				return alignment;
			}
			#endregion
			
			#region Rendering methods

			//Sets the style of the Flash movie control 
			
                #region Flash HTML code
                //<OBJECT CLASSID="clsid:D27CDB6E-AE6D-11cf-96B8-444553540000" WIDTH="200" HEIGHT="200"
                //CODEBASE="http://active.macromedia.com/flash5/cabs/swflash.cab#version=5,0,0,0">
                //<PARAM NAME=MOVIE VALUE="flash/sample.swf"> 
                //<PARAM NAME=PLAY VALUE="-1"> 
                //<PARAM NAME=LOOP VALUE="-1"> 
                //<PARAM NAME="ID" VALUE="Flash1">
                //<PARAM NAME="SCALE" VALUE="SHOWALL">
                //<PARAM NAME="BGCOLOR" VALUE="#FFFFFF">
                //<PARAM NAME="MENU" VALUE="true">
                //<PARAM NAME="SALIGN" VALUE="">
                //<PARAM NAME="QUALITY" VALUE="AUTOHIGH">
                //<EMBED SRC="flash/sample.swf" WIDTH="200" HEIGHT="200" PLAY="-1"
                //SALIGN="" MENU="true" NAME="Flash1" BGCOLOR="#FFFFFF" SCALE="SHOWALL" LOOP="-1"
                //QUALITY="AUTOHIGH" PLUGINSPAGE="http://www.macromedia.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash">
                //</EMBED></OBJECT>
                #endregion
              
			protected override void CreateChildControls()
			{
				// get url
				if (_fileUrl == "")
				{
                    
                    // An empty FileUrl stops rendering with this exception instead of emitting an
                    // object tag with no movie.
                    throw new Exception("You must use the FileUrl property to specify the location of a Macromedia Flash movie (.swf).");
				}
				
			// set basic options
				string hexColor = GetHexColor();
				string salignAlignment = BuildAlignmentString();


				// build the html tags.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append("<OBJECT CLASSID=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" ");
				sb.Append("WIDTH=\"" + _width.ToString());
				sb.Append("\" HEIGHT=\"" + _height.ToString());
				sb.Append("\" CODEBASE=\"http://active.macromedia.com/flash5/cabs/swflash.cab#version=5,0,0,0\">");
				// The URL is inserted without encoding, so a quote in it ends the attribute.
				sb.Append("<PARAM NAME=\"MOVIE\" VALUE=\"" + _fileUrl + "\">");
				// Booleans are written by their ToString, so the value is "True" or "False", not
				// "-1" as in the sample markup above.
				sb.Append("<PARAM NAME=\"PLAY\" VALUE=\"" + _play + "\">");
				sb.Append("<PARAM NAME=\"LOOP\" VALUE=\"" + _loop + "\">");
				// When ID is not set this writes an empty value.
				sb.Append("<PARAM NAME=\"ID\" VALUE=\"" + ID + "\">");
				// Enum names are written as they stand, e.g. "ShowAll"; renaming a member changes
				// the emitted value.
				sb.Append("<PARAM NAME=\"SCALE\" VALUE=\"" + _scaling.ToString() + "\">");
				sb.Append("<PARAM NAME=\"BGCOLOR\" VALUE=\"" + hexColor + "\">");
				sb.Append("<PARAM NAME=\"MENU\" VALUE=\"" + _menu + "\">");
				sb.Append("<PARAM NAME=\"SALIGN\" VALUE=\"" + salignAlignment + "\">");
				sb.Append("<PARAM NAME=\"QUALITY\" VALUE=\"" + _quality.ToString() + "\">");

			// build output for the Netscape plugin.
				sb.Append("<EMBED SRC=\"");
				// The EMBED tag repeats every OBJECT parameter so both plugin styles get the same
				// settings; a change above must be made here too.
				sb.Append(_fileUrl);
				sb.Append("\" WIDTH=\"");
				sb.Append(_width);
				sb.Append("\" HEIGHT=\"");
				sb.Append(_height);
				sb.Append("\" PLAY=\"");
				sb.Append(_play);
				sb.Append("\" SALIGN=\"");
				sb.Append(salignAlignment);
				sb.Append("\" MENU=\"");
				sb.Append(_menu);
				sb.Append("\" NAME=\"");
				sb.Append(ID);
				sb.Append("\" BGCOLOR=\"");
				sb.Append(hexColor);
				sb.Append("\" SCALE=\"");
				sb.Append(_scaling.ToString());
				sb.Append("\" LOOP=\"");
				sb.Append(_loop);
				sb.Append("\" QUALITY=\"");
				sb.Append(_quality);
				sb.Append("\" PLUGINSPAGE=\"http://www.macromedia.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash\">");
				sb.Append("</EMBED></OBJECT>");

				// The whole markup is one literal child, so it is rendered in a single piece by
				// the base Render.
				// add the object
				Controls.Add(new LiteralControl(sb.ToString()));
			}
		    #endregion
          }
     	#endregion

		/// <summary>
		/// Member names are written into the QUALITY attribute, so they must match the player's
		/// keywords.
		/// </summary>
		public enum FlashQuality : int
		{
			Best , 
			High , 
			Medium , 
			AutoHigh , 
			AutoLow , 
			Low 
		}

		public enum FlashScaling : int
		{
			ShowAll ,
			NoBorder , 
			ExactFit 
		}

		/// <summary>
		/// Each member needs a case in BuildAlignmentString; one without a case yields an empty
		/// SALIGN, the same as Center.
		/// </summary>
		public enum FlashAlignment : int
		{
			Center ,
			Left ,
			Right ,
			Top ,
			Bottom ,
			TopLeft , 
			TopRight , 
			BottomLeft , 
			BottomRight 
		}     
        #endregion
    }
}
