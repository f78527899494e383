/*
 * Window contract with a NewsInfo list, an m_bCap flag, addNews, open, control, startOut and
 * release.
 */
using System.Collections.Generic;

public interface INewsWindow
{
	List<NewsInfo> m_aNewsInfo { get; }

	bool m_bCap { get; }

	void control();

	void open();

	void startOut();

	void release();

	void addNews(NewsInfo newsInfo);
}
