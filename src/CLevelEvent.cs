/*
 * Plain data record pairing a level event kind with a time and its arguments.
 */
using UnityEngine;
using System.Collections;

public class CLevelEvent
{
		public CLevelEvent ()
		{
		}

		public ELevelEvent mEvent;
		public float mTime;
		public Hashtable mHashTable;
}
