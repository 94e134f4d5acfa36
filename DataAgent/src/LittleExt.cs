/*
 * Contains two pieces: a provider that answers a small set of action names and can stop the hub
 * client after a delay, and a rich text box used as a text sink. The text box trims its oldest
 * text once it grows too long and suppresses repaints while trimming.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

using Microsoft.AspNet.SignalR.Client;

using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Remote;

using Newtonsoft.Json;
using HubConnectionClient = RemoteHubClient;

sealed class DelayedReplyProvider : Provider
{
	readonly HubConnectionClient client;

	public DelayedReplyProvider(HubConnectionClient client)
	{
		this.client = client;
	}

	public override System.Threading.Tasks.Task<IObjectReader> Execute(string actionName, Dictionary<string, object> parameters,
		IObjectReader inputObjects, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken(),
		ProviderActionBehaviour providerActionBehaviour = default(ProviderActionBehaviour), bool useProcedures = true)
	{
		// Action names are matched case-insensitively, and any name other than these two throws
		// NotSupportedException carrying that name.
		switch (actionName.ToLowerInvariant())
		{
			case "ping":
				return System.Threading.Tasks.Task.FromResult<IObjectReader>(
					new DictionaryObjectReader(new Dictionary<object, object>() { { "ping", true } }));

			case "refreshmetadatacashe":
				// Schedules Stop2 to run about three seconds later on a continuation, so this
				// reply is returned before the client is stopped.
				System.Threading.Tasks.Task.Delay(3000).ContinueWith(RaiseRefresh);

				return System.Threading.Tasks.Task.FromResult<IObjectReader>(
					new DictionaryObjectReader(new Dictionary<object, object>() { { "ping", true } }));

			default:
				throw new NotSupportedException(actionName);
		}
	}

	public override void Dispose()
	{	//nothing to do
	}

	void RaiseRefresh(System.Threading.Tasks.Task task)
	{
		client.Stop2();
	}
}

public sealed class LogTextBox : RichTextBox, ITextSink
{
	const int WM_PAINT = 0x000F;

	bool clearOnLimit;
	readonly int LimitChars = 400*1024;
	readonly int ClearChars = 100*1024;

	public LogTextBox()
	{
	}	//ctor

	public void WriteText(string text, Color color, bool newLine)
	{
		// Calls from other threads are marshalled to the UI thread with Invoke, which blocks the
		// caller until the write finishes.
		if (this.InvokeRequired)
			Invoke(new Action<string, Color, bool>(WriteText), text, color, newLine);
		else
		{
			if (this.Text.Length > LimitChars)
			{
				clearOnLimit = true;
				// Cuts through the first newline at or after character 102400. If there is none,
				// IndexOf returns -1, so num becomes 0 and is raised to exactly 102400.
				int num = this.Text.IndexOf('\n', ClearChars) + 1;
				if (num < ClearChars)
					num = ClearChars;
				this.Select(0, num);
				// ReadOnly is lifted only for the deletion and then restored to its earlier value.
				bool readOnly = this.ReadOnly;
				this.ReadOnly = false;
				this.SelectedText = string.Empty;
				this.ReadOnly = readOnly;
				clearOnLimit = false;
			}
			this.SelectionStart = this.Text.Length;
			this.SelectionLength = 0;
			SelectionColor = color;
			this.AppendText(text);
			if (newLine)
				this.AppendText(Environment.NewLine);
			this.ScrollToCaret();
		}
	}	//WriteText

	protected override void WndProc(ref Message m)
	{
		// While a trim is in progress, paint messages are not passed to the base control.
		if (m.Msg == WM_PAINT && clearOnLimit)
			m.Result = IntPtr.Zero;
		else
			base.WndProc(ref m);
	}	//WndProc
}	//LogTextBox
