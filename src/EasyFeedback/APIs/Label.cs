/*
 * Serializable value type that holds one label's id, board id, name, color and use count.
 */
using UnityEngine;
using System;

namespace EasyFeedback.APIs
{
    [System.Serializable]
    public struct Label { 

        public string id;
        public string idBoard;
        public string name;
        public string color;
        public int uses;

        /// <summary>
        /// Every parameter is optional, so callers can set any subset by name; strings left out
        /// stay null and uses stays zero.
        /// </summary>
        public Label(string id = null, string idBoard = null, string name = null, string color = null, int uses = 0) {
            this.id = id;
            this.idBoard = idBoard;
            this.name = name;
            this.color = color;
            this.uses = uses;
        }
    }
}
