/*
 * Message record handed to states' onMessage, holding a MessageType, a dispatch time and an
 * optional untyped payload; the empty constructor uses NULL and time -1.
 */
using UnityEngine;

public class Telegram {
	public MessageType message;
	public float dispatchTime;
	public object extraInfo;

	public Telegram(){
		message = MessageType.NULL;
		dispatchTime = -1f;
	}
	public Telegram(MessageType msg , float time){
		message = msg;
		dispatchTime = time;
	}
	public Telegram(MessageType msg , float time , object extraInfo){
		message = msg;
		dispatchTime = time;
		this.extraInfo = extraInfo;
	}
}
