/*
 * Serializable Facebook request records: sender, receiver, creation time, data and message;
 * PersonProfile keeps a list of them.
 */
using System;

namespace RBR.Domain
{
    [Serializable]
    public class FacebookUser
    {
        public string Name;
        public string Id;
    }
    
    [Serializable]
    public sealed class FacebookRequestInfo
    {
        public string Id;
        public FacebookUser From;
        public FacebookUser To;
        public DateTime CreatedTime;
        public string Data;
        public string Message;
    }
}
