/*
 * Plain settings holder for one audio source: index, name, loop flag and volume. Constructors set
 * name and loop; volume stays 0 unless passed.
 */
using UnityEngine;

public class audioSourceProperties
{
	public int audioIndex { get; set;}
	public string name { get; set; }
	public bool loop { get; set; }
	public float volume { get; set; }

	public audioSourceProperties()
	{

	}

	
	public audioSourceProperties(string name, bool loop )
	{
		this.name = name;
		this.loop = loop;
	}

	public audioSourceProperties(string name, bool loop, float volume )
	{
		this.name = name;
		this.loop = loop;
		this.volume = volume;
	}
}
