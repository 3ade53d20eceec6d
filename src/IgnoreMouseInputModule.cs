/*
 * Runs only the selected-object update, move and submit steps of the standalone module, skipping
 * its mouse and touch handling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using System.Net.Sockets;
using AimeCs;
using ShareCode;


class IgnoreMouseInputModule : StandaloneInputModule
{
	public override void Process()
	{
		bool usedEvent = SendUpdateEventToSelectedObject();

		if (eventSystem.sendNavigationEvents)
		{
			if (!usedEvent)
				usedEvent |= SendMoveEventToSelectedObject();

			if (!usedEvent)
				SendSubmitEventToSelectedObject();
		}
	}
}
