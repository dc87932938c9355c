/*
 * Groups a web request, its response and an error message, all null until assigned.
 */
using System.Net;

public class RequestState 
{
	public WebRequest webRequest;
	public WebResponse webResponse;
	public string errorMessage;
	
	public RequestState()
	{
		this.webRequest = null;
		this.webResponse = null;
		this.errorMessage = null;
	}
}
