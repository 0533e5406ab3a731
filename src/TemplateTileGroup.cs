using System;
using System.Collections.Generic;

/**
 * Class that can hold hardcoded tiles, such as "Startarea" 
 **/
[Serializable]
public class TemplateTileGroup
{
	public string Name;
	public List<TemplateTile> TemplateTiles;
}
