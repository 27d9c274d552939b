/*
 * Holds REST verbs and identity-service string codes. RestRequestMethod is numbered implicitly, so
 * POST is 1 and DELETE is 3.
 */
using System;

namespace IxmeRia.WebServices.REST
{
	public enum RestRequestMethod
	{
		GET = 0,
		POST,
		PUT,
		DELETE
	}

	public static class IdentityServiceContext
	{
		public const string SAC	=	"SAC"; //Single Active Channel
	}
	public static class IdentityServicePolicyCode
	{
		public const string SingleActiveSession		= "SAS";
		public const string MultipleActiveSession	= "MAS";
	}  
}
