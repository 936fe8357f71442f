/*
 * WebClient that gives every request it creates a 20-second (20000 ms) timeout.
 */
using System;
using System.Net;

namespace Modulo_ControlAccesos.Monitor_de_Accesos
{
	class MyWebClient : WebClient
	{
		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest result = base.GetWebRequest(address);
			result.Timeout = (int)TimeSpan.FromSeconds(20).TotalMilliseconds;
			return result;
		}
	}
}
