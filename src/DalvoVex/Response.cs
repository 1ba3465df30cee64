/*
 * Holds the success flag and error fields of trial-server JSON replies.
 */
using System.Net.Http;

namespace DalvoVex
{
    public class Response
    {
        public bool success;
        public string errorCode = "";
        public string errorMessage = string.Empty;
    }
}
