/*
 * Static entry point that hands the JSON string unchanged to JSONNode.Parse and returns the node
 * it builds.
 */
using System;

namespace Umeng
{
    public static class JSON
    {
        /// <summary>
        /// Parses the string into a JSONNode.
        /// </summary>
        /// <returns>The JSONNode derived from the string.</returns>
        /// <param name="aJSON">String to be converted into a JSONNode.</param>
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
