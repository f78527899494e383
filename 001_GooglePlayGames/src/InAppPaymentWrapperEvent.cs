/// <summary>
/// Pairs a ResultCallback with the event id it waits for. InAppPaymentWrapper queues these, then
/// fires and removes the ones matching a finished event: init, item-info fetch, purchase or
/// restore.
/// </summary>
public class InAppPaymentWrapperEvent {
	// eventId
	public const int EVENT_ID_INIT						= 0;	// callback(InAppPaymentResult res)
	public const int EVENT_ID_GET_PAYMENT_ITEM_INFOS	= 1;	// callback(InAppPaymentResult res) 引数は、このクラスを渡す
	public const int EVENT_ID_PURCHASE					= 2;	// callback(InAppPaymentResult res)
	public const int EVENT_ID_RESTORE_PURCHASE			= 3;	// callback(InAppPaymentResult res)

	// eventId
	private int _eventId;

	// eventCallback
	private InAppPaymentWrapper.ResultCallback _eventCallback;

	public InAppPaymentWrapperEvent(int eventId, InAppPaymentWrapper.ResultCallback callback) {
		_eventId = eventId;
		_eventCallback = callback;
	}

	public int eventId {
		get { return _eventId; }
	}

	public InAppPaymentWrapper.ResultCallback eventCallback {
		get { return _eventCallback; }
	}

}
