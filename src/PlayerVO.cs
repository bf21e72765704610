/*
 * Plain data for one match participant: id, name, state, photo link, archive flag and level.
 */
using UnityEngine;

namespace RalveZa
{
	public class PlayerVO
	{
		public string	id;
		public string 	name;
		public string	state;
		public string	photo_url;
		public bool 	archived;
		public int 		level;

		public PlayerVO()
		{
		}


	}

}
