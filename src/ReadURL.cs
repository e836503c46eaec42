/*
 * Declares a delegate type whose targets take a question id, a URL string and an answer count.
 */
using System.Windows.Forms;
using googlescan.Properties;

namespace googlescan
{
	public delegate void ReadURL(int idQuestion, string url, int countAnswer);
}
