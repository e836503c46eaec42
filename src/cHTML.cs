/*
 * Fetches a URL with WebRequest, reads the whole response body into texturl and returns it; if
 * getting the response throws, the text is reset to empty and that empty string is returned. Save
 * writes whatever text was last loaded.
 */
using System;
using System.IO;
using System.Net;

namespace googlescan
{

	class cHTML
	{
		private string texturl;
		private string url;

		public cHTML()
		{
			texturl="";
			url="";
		}

		public cHTML(string var)
		{
			texturl="";
			url=var;
		}

		public string Load()
		{
			Load(url);
			return Text();
		}

		public string Load(string varurl)
		{
			// The address is stored before the request, so a later parameterless Load repeats this
			// URL even if this fetch fails.
			url=varurl;
			WebResponse webResp;
			try
			{
				webResp = WebRequest.Create(url).GetResponse();
			}
			catch (Exception)
			{
				texturl = "";
				return Text();
			}
			StreamReader input = new StreamReader(webResp.GetResponseStream());
			try
			{
				texturl = input.ReadToEnd();
			}
			finally
			{
				input.Close();
			}
			return Text();
		}

		public void Save(string filename)
		{
			StreamWriter outfile = new StreamWriter(filename);
			outfile.Write(Text());
			outfile.Close();
		}

		public string Text()
		{
			return texturl;
		}

		private string Text(string var)
		{
			texturl=var;
			return Text();
		}
	}

}
