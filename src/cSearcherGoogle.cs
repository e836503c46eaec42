/*
 * Turns a query into a search URL, fetches result pages ten at a time, scrapes each result's link
 * out of the HTML and adds new links to the caller's listSite table. Load drives readpage in a
 * loop, moving the start parameter on by 10 until a page yields no results, the per-query cap runs
 * out, or Stop sets Kill. The estimated total hit count is parsed from the first page where it is
 * found and passed with every added row. The tables are the caller's own objects and are changed
 * in place.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace googlescan
{
	internal class cSearcherGoogle
	{
		/// <summary>
		/// Per-query cap on stored sites, where zero means no limit; curCount is the remaining
		/// allowance for the current Load.
		/// </summary>
		int CountSite =0;
		/// <summary>
		/// Set by Stop and checked before each page and each result, so scraping ends at the next
		/// check.
		/// </summary>
		bool Kill = false;
		private DataTable listSite;
		private DataTable listHistory;
		private string Name="google";
		private string Path=Application.StartupPath+"\\";
		private string starturl= "http://www.google.com/search?sourceid=navclient&hl=en&ie=UTF-8&rls=GGLG,GGLG:2005-39,GGLG:en&q=";
		private int curCount;

		public ReadURL OnReadingURL;

		public cSearcherGoogle(ref DataTable srcSite, ref DataTable srcHistory)
		{
			listSite=srcSite;
			listHistory = srcHistory;
			OnReadingURL=null;
		}


		public void AddRow(string url,int idQuestion,int countAnswer)
		{
			// A row is added only if the same lowercased, trimmed URL is not already stored for
			// this keyword id. Single quotes are doubled to keep the filter expression valid. The
			// event fires only for new rows.
			if (listSite.Select("Name = '"+url.ToLower().Trim().Replace("'","''")+ "' AND IDkeyword = "+idQuestion.ToString()).Length==0)
			{
				DataRow rw=listSite.NewRow();
				rw["Name"]=url.ToLower().Trim();
				rw["IDkeyword"]=idQuestion;
				listSite.Rows.Add(rw);
				if(OnReadingURL!=null)
				{
					OnReadingURL(idQuestion,url,countAnswer);
				}
			}
		}


		/// <summary>
		/// Outside double quotes, a run of spaces becomes one "+" and literal "+" characters are
		/// dropped. Quoted text is copied as is, and an unclosed quote is closed at the end. For
		/// example, a, two spaces, then "b c" in quotes gives a+"b c".
		/// </summary>
		public string createstring(string search)
		{
			string newstr="";
			bool op=false;
			bool sp=false;
			for(int i=0;i<search.Length;i++)
			{
				if(op==true)
				{
					if(search.Substring(i,1)=="\"")
					{
						op=false;
						newstr+="\"";
					}
					else
						newstr+=search.Substring(i,1);
				}

				else
					if(search.Substring(i,1)=="\"")
				{
					op=true;
					sp=false;
					newstr+="\"";
				}
					else
					if(sp==true)
				{
					if(search.Substring(i,1)==" ")
					{
					}
					else
					{
						sp=false;
						if(search.Substring(i,1)=="+")
						{
						}
						else
							newstr+=search.Substring(i,1);
					}	
				}
					else
					if(search.Substring(i,1)==" ")
				{
					sp=true;
					newstr+="+";
				}
				else
					if(search.Substring(i,1)=="+")
				{
				}
					else
					newstr+=search.Substring(i,1);

			}
			if(op==true)
				newstr+="\"";
			return newstr.Trim();
		}

		/// <summary>
		/// Drops tags, &amp;...; entities, newlines and tabs, and turns double quotes into single
		/// ones, so "&lt;b&gt;A&amp;amp;B&lt;/b&gt;" followed by a newline gives "AB".
		/// </summary>
		public string deletecontrol (string text)
		{
			string newstr="";
			bool inTag=false;
			bool inEntity=false;
			for (int i=0;i<text.Length;i++)
			{
				if(inTag==true)
				{
					if (text.Substring(i,1)==">")
						inTag=false;
				}
				else
					if (text.Substring(i,1)=="<")
				{
					inTag=true;
				}
					else
					if (inEntity==true)
				{
					if (text.Substring(i,1)==";")
						inEntity=false;
				}
					else
					if (text.Substring(i,1)=="&")
				{
					inEntity=true;
				}
					else
					if ((text.Substring(i,1)!="\n")&&(text.Substring(i,1)!="\t"))
				{
					if (text.Substring(i,1)=="\"")
					{
						newstr+="'";
					}
					else
						newstr+=text.Substring(i,1);
				}
			}
			return newstr;
		}

		public void Load(string query,int idQuestion,int cntSite)
		{
			Kill=false;
			CountSite=cntSite;
			string urllist=starturl+createstring(query);
			string url=urllist;
			// The first page has no start parameter, so the next offset is 10.
			int z=10;
			curCount=CountSite;
			int countAnswer=0;
			// countAnswer is passed by reference, so once it is nonzero later pages skip parsing
			// it again.
			while (readpage(url,idQuestion,ref countAnswer))
			{
				url=urllist+"&start="+z.ToString();
				z+=10;
			}
		}


		private bool readpage(string url,int idQuestion,ref int countAnswer)
		{
			// Handles pending clicks, such as Stop, once per page.
			Application.DoEvents();
			if (Kill==true)
				return false;
			cHTML html=new cHTML(url);
			// A cap of zero means no limit. Otherwise the counter is decremented per site only,
			// and no page is fetched once the cap is used up.
			if ((CountSite!=0)&&(curCount<=0))
				return false;
			string page=html.Load();
			int ind1=-1;
			int ind2;
			int ind3;
			int cntAnswer=0;

			if (countAnswer==0)
			{
				// The total must follow "of about" inside <b>…</b> that sits within 10 and 20
				// characters. Only digits are kept, so "1,230" gives 1230. If no digits are found,
				// the conversion throws and the count stays 0.
				ind1=page.IndexOf("of about");
				if (ind1!=-1)
				{
					ind2=page.IndexOf("<b>",ind1);
					if ((ind2!=-1)&&(ind2-ind1<10))
					{
						ind1=ind2+3;
						ind2=page.IndexOf("</b>",ind1);
						if(ind2-ind1<20)
						{
							string digits="";
							for (int i=ind1;i<ind2;i++)
							{
								if ((Convert.ToChar(page.Substring(i,1))>=0x30)&&(Convert.ToChar(page.Substring(i,1))<=0x39))
									digits+=page.Substring(i,1);
							}
							try
							{
								countAnswer=Convert.ToInt32(digits.Trim());
							}
							catch(Exception) {}
						}
					}
				}
			}

			ind1=0;
			ind2=0;
			// Only tags whose name starts with "p" count as results. Any failed lookup below sets
			// ind1 to ind2, so the search resumes after that class match.
			while( (Kill==false)&&( (ind1=searchclass(page,"g",ind1,ref ind2))!=-1))
				if (page.Substring(ind1+1,1).ToLower()!="p")
				{
					ind1=ind2;
				}
				else
				{
					ind1=page.IndexOf(">",ind1);
					if (ind1==-1)
					{
						ind1=ind2;
						continue;
					}
					ind1=page.IndexOf("<a",ind1);
					if (ind1==-1)
					{
						ind1=ind2;
						continue;
					}
					ind1++;
					ind3=0;
					ind3=page.IndexOf(">",ind1);
					if(ind3==-1)
					{
						ind1=ind2;
						continue;
					}
					ind1=page.IndexOf("href",ind1,ind3-ind1);
					if(ind1==-1)
					{
						ind1=ind2;
						continue;
					}
					// This skips "href" and one more character. For href="x", ind1 lands on the
					// quote, the extra increment below steps over it, and x is collected up to the
					// closing quote.
					ind1+=4;
					ind1++;
					for (;ind1<ind3;ind1++)
						if (page.Substring(ind1,1).ToCharArray()[0]>0x20)
							break;
					for (;ind1<ind3;ind1++)
						if (page.Substring(ind1,1).ToCharArray()[0]>0x20)
							break;
					string realURL="";
					ind1++;
					for (;ind1<ind3;ind1++)
						if (page.Substring(ind1,1).ToCharArray()[0]==0x22)
							break;
						else
							realURL+=page.Substring(ind1,1);
							
					ind1=page.IndexOf(">",ind1);
					if (ind1==-1)
					{
						ind1=ind2;
						continue;
					}
					ind1++;
					ind3=0;
					ind3=page.IndexOf("</a>",ind1);
					if (ind3==-1)
					{
						ind1=ind2;
						continue;
					}
					string title=deletecontrol(page.Substring(ind1,ind3-ind1));
					ind1=ind3;
					ind3=0;
					ind3=page.IndexOf("<a",ind1);
					if (ind3==-1)
					{
						ind1=ind2;
						continue;
					}
					string summary=deletecontrol(page.Substring(ind1,ind3-ind1));
					ind1=ind2;
					// The cap is checked per stored result, and returning false here also ends the
					// paging loop in Load.
					if (CountSite!=0)
					{
						if (curCount<=0)
							return false;
						curCount--;
					}
					AddRow(realURL,idQuestion,countAnswer);
					cntAnswer++;
				}
			// A page with no extracted results ends paging.
			if (cntAnswer==0)
				return false;
			else
				return true;
		}


		/// <summary>
		/// Returns the index of the "&lt;" opening the tag whose class value equals name, or -1.
		/// fnd is set just past the matched "class", so the next search resumes there. The page is
		/// only lowercased, so indexes apply to the original.
		/// </summary>
		public int searchclass(string page,string name, int ind,ref int fnd)
		{
			if (ind==-1)
				return -1;
			int ret=0;
			int z=ind;
			string pge=page.ToLower();
			string pge1=name.Trim().ToLower();
			int z1;
			// For each "class" occurrence, ret is the nearest "<" before it. The value runs from
			// the first non-blank character after "=" to whitespace or ">".
			while ((z=pge.IndexOf("class",z))!=-1)
			{
				fnd=z+1;
				ret=pge.LastIndexOf("<",z);
				z=pge.IndexOf("=",z)+1;
				for (;z<pge.Length;z++)
					if (pge.Substring(z,1).ToCharArray()[0]>0x20)
						break;
				if (z==pge.Length)
					return -1;
				z1=z;
				for (;z<pge.Length;z++)
				{
					char[] ch=pge.Substring(z,1).ToCharArray();
					if ((ch[0]<=0x20)||(ch[0]==0x3e))
						break;
				}
				if (z==pge.Length)
					return -1;
				if (pge.Substring(z1,z-z1)==pge1)
					break;
			}
			// z is -1 only when no "class" occurrence matched, so the caller gets -1.
			if (z==-1)
				ret=-1;
			return ret;
		}

		/// <summary>
		/// Only sets the flag; the running Load returns at its next check.
		/// </summary>
		public void Stop()
		{
			Kill=true;
		}

	}
}
