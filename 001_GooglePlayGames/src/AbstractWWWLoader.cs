using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the loaders that fetch one url through WWW. request() starts a coroutine on the main
/// driver; it follows the progress, then records the error, runs _wwwRequestComplete and marks the
/// loader done. Subclasses say how the request is made and what the result is read as.
/// </summary>
public abstract class AbstractWWWLoader
{
	public delegate void LoaderDelegate(AbstractWWWLoader loader);

	protected string	_uri;
	protected WWW		_www;

	protected bool		_bDone;
	protected string	_error;
	protected float		_progress;

	/// <summary>
	/// Called once the request has ended; runs after an error too, so check m_isError.
	/// </summary>
	public LoaderDelegate m_completeDelegate { get; set; }

	/// <summary>
	/// Called when the request ended with an error, before m_completeDelegate.
	/// </summary>
	public LoaderDelegate m_errorDelegate { get; set; }

	public AbstractWWWLoader(string url)
	{
		_uri		= url;
		_www		= null;
		_bDone		= false;
		_error		= null;
		_progress	= 0.0f;
	}

	/// <summary>
	/// Drops the request; the loaded result goes with it.
	/// </summary>
	public virtual void release()
	{
		_dispose();
		m_completeDelegate	= null;
		m_errorDelegate		= null;
	}

	/// <summary>
	/// Frees what is held only for reading files; subclasses free their decoded results here.
	/// </summary>
	public virtual void optimize()
	{
	}

	public virtual bool containsUri(string uri)
	{
		if (uri == null)
		{
			return false;
		}
		return _uri == uri;
	}

	public virtual void request()
	{
		_startCoroutine(_requestCoroutine());
	}

	protected void _startCoroutine(IEnumerator routine)
	{
		ASutil.GetMainDriver().StartCoroutine(routine);
	}

	protected virtual IEnumerator _requestCoroutine()
	{
		_bDone		= false;
		_error		= null;
		_updateProgress(0.0f);

		_www = _createWWWRequest();

		while (!_www.isDone)
		{
			_updateProgress(_www.progress);
			yield return null;

			// Released while loading: the request is gone and nothing is reported.
			if (_www == null)
			{
				yield break;
			}
		}

		// The error is known and the progress full before _wwwRequestComplete runs, because the
		// subclasses read both there.
		if (!string.IsNullOrEmpty(_www.error))
		{
			_error = _www.error;
		}
		_updateProgress(1.0f);

		_wwwRequestComplete();

		_bDone = true;

		if (m_isError && null != m_errorDelegate)
		{
			m_errorDelegate(this);
		}
		if (null != m_completeDelegate)
		{
			m_completeDelegate(this);
		}
	}

	/// <summary>
	/// Disposes the WWW request; subclasses call it once they have taken what they need.
	/// </summary>
	protected virtual void _dispose()
	{
		if (_www != null)
		{
			_www.Dispose();
			_www = null;
		}
	}

	protected virtual void _updateProgress(float progress)
	{
		_progress = progress;
	}

	protected abstract WWW _createWWWRequest();

	protected abstract void _wwwRequestComplete();

	public abstract byte[] bytes { get; }

	public abstract string text { get; }

	public abstract Texture2D texture { get; }

	public abstract AssetBundle assetBundle { get; }

	public virtual string m_url
	{
		get { return _uri; }
	}

	public virtual string m_error
	{
		get { return _error; }
		set { _error = value; }
	}

	public virtual bool m_isError
	{
		get { return !string.IsNullOrEmpty(_error); }
	}

	public virtual bool m_isDone
	{
		get { return _bDone; }
	}

	public virtual float m_progress
	{
		get { return _progress; }
	}

	public virtual int m_size
	{
		get { return (_www != null && _www.isDone) ? _www.bytesDownloaded : 0; }
	}
}
