/*
 * Subclass of MessageWindow that adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class MessageWindowNew : MessageWindow
{

	
}
