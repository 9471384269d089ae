// Stands in for SimpleJSON (JSON.Parse, JSONNode): the parsing is handed on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        // Empty text gives no node.
        public static JSONNode Parse(string aJSON)
        {
            return string.IsNullOrWhiteSpace(aJSON) ? null : new JSONNode(JToken.Parse(aJSON));
        }
    }

    // A missing key or index gives an empty node, so lookups chain; its text is null.
    public class JSONNode
    {
        private readonly JToken m_Token;

        internal JSONNode(JToken aToken)
        {
            m_Token = aToken;
        }

        public JSONNode this[string aKey]
        {
            get { return new JSONNode((m_Token as JObject)?[aKey]); }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JArray array = m_Token as JArray;
                return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null);
            }
        }

        public int Count
        {
            get { return m_Token is JContainer ? ((JContainer)m_Token).Count : 0; }
        }

        public static implicit operator string(JSONNode aNode)
        {
            if (aNode == null || aNode.m_Token == null || aNode.m_Token.Type == JTokenType.Null)
                return null;
            return aNode.m_Token is JValue ? (string)aNode.m_Token : aNode.m_Token.ToString();
        }
    }
}
