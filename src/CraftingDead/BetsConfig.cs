/*
 * A ScriptableObject asset holding a serializable list of level and bet pairs; AssetPath gives the
 * path string used to locate it, and the asset menu entry lets one be created in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    [CreateAssetMenu(fileName = "BetsConfig", menuName = "Configs/BetsConfig")]
    public class BetsConfig : ScriptableObject
    {
        public static string AssetPath {
       		get {
       			return "Configs/Bets/BetsConfig";
        	}
    	}
		
        [Serializable]
        public struct Bet
        {
            public int level;
            public int bet;

            public Bet(int level, int bet)
            {
                this.level = level;
                this.bet = bet;
            }
        }

        public List<Bet> bets = new List<Bet>();
    }
}
