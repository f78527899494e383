/*
 * Answers whether a resource is built in. On the first exists call, it loads a list from the
 * "embeds" text asset's XML, taking each element's n attribute as one entry.
 */
using System.Collections.Generic;

using UnityEngine;

/*
	組み込みリソースの存在確認
*/
public static class EmbedResources
{
	private static List<string>	_aEmbed	= null;


	public static bool exists(string target)
	{
		if (_aEmbed == null) {
			_initialize();
		}

		string	path	= (target.IndexOf(".swf") == -1 ? target : convSwfPathToEmbedSwfPath(target));
		// The path is uppercased, so a match needs list entries in uppercase.
		int		index	= _aEmbed.IndexOf(path.ToUpper());
		return (index != -1);
	}


	private static void _initialize()
	{
		_aEmbed	= new List<string>();

		var	textAsset	= Resources.Load("embeds") as TextAsset;
		// Without the asset the list stays empty, and every lookup after that is false.
		if (textAsset == null) {
			return;
		}

		XMLNode		root		= new XMLParser().Parse(textAsset.text);
		XMLNodeList	nodeList	= root.elements();
		foreach (XMLNode node in nodeList) {
			_aEmbed.Add(AScomp.toString(node.attribute("n")));
		}
	}


	private static string convSwfPathToEmbedSwfPath(string path)
	{
		string		embedName	= path.Replace("/", "_");
		string[]	parts		= path.Split(new char[] { '/' });
		// For example, "Effect/a.swf" becomes "Effect/Effect_a.swf": the last segment is replaced
		// by the whole path with its slashes turned into underscores.
		path	= path.Replace(parts[parts.Length - 1], embedName);
		return path;
	}
}
