/*
 * Counts down from a number of seconds. _start subscribes tickTock to the global per-second timer
 * event. Each tick subtracts the elapsed time, redraws the text and raises onEachSecond. On the
 * first tick after reaching zero, it unsubscribes and raises onEnd. OnDestroy also unsubscribes,
 * so a destroyed timer receives no further ticks.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimerComponent : WindowElement
{
	private double timeToEnd;

	private OnEachSecondDo onEachSecondDo;

	public event OnEachSecond onEachSecond;

	public event OnEnd onEnd;

	private bool autoSetText = true;

	public void initWithoutStart( double _timeToEnd )
	{
		timeToEnd = _timeToEnd;

		setTimeText ();
	}

	public void _start()
	{
		// Zero or negative time never subscribes, so onEnd never fires. The handler is removed
		// before it is added, so calling _start twice still subscribes only once.
		if (timeToEnd > 0)
		{
			_.Timer.onEachSecondWithTime -= tickTock;
			_.Timer.onEachSecondWithTime += tickTock;
		}
	}

	public void initAndStart( float _timeToEnd, OnEachSecondDo functionToCall = null, bool autoSetText = true )
	{
		this.autoSetText = autoSetText;
		onEachSecondDo = functionToCall;

		initWithoutStart( _timeToEnd );
		
		_start();
	}
	
	private void tickTock( double timeDiff )
	{
		// The end is detected one tick after reaching zero. For example, from 2 seconds with
		// 1-second ticks, the values go 2, 1, 0, and the fourth tick raises onEnd.
		if ( timeToEnd <= 0 )
		{
			_.Timer.onEachSecondWithTime -= tickTock;
			onFinished();

		}
		else
		{
			timeToEnd -= timeDiff;
			setTimeText();

			if (onEachSecond != null)
				onEachSecond();
		}
	}

	private void onFinished ()
	{
		if(onEnd != null)
			onEnd();
	}

	private void setTimeText ()
	{
		// Time is truncated to whole seconds before formatting. onEachSecondDo receives the same
		// string even when autoSetText is off.
		if ( autoSetText && GetElementByName<Text>("textTimer") != null )
			GetElementByName<Text>("textTimer").text = Util.timestampToString( (int)timeToEnd );

		if (onEachSecondDo != null)
		{
			onEachSecondDo( Util.timestampToString( (int)timeToEnd ) );
		}
	}

	private void OnDestroy()
	{
		_.Timer.onEachSecondWithTime -= tickTock;
	}

	public delegate void OnEachSecond();

	public delegate void OnEachSecondDo( string humanReadable );

	public delegate void OnEnd();
}
