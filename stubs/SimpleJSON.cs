// Stands in for the SimpleJSON plug-in: only the reading the game does, with parsing handed to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
	}

	public class JSONNode
	{
		readonly JsonElement element;

		internal JSONNode(JsonElement element) { this.element = element; }

		public JSONNode this[string key] => new JSONNode(element.GetProperty(key));
		public IEnumerable<JSONNode> AsArray => element.EnumerateArray().Select(e => new JSONNode(e));

		public static implicit operator string(JSONNode node) => node.element.GetString();
	}
}
