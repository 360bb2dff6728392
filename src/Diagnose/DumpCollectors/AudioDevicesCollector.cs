/*
 * Writes a text listing of audio devices into the dump folder. On a worker task it builds lines in
 * a fixed order: default capture devices, then default render devices, then every device the
 * enumerator returns for all flows and states. It appends the lines to Audio_devices.txt in one
 * call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using NAudio.CoreAudioApi;
using MvaAppShared.Logging;
using System.Threading.Tasks;

namespace MvaAppNetFrameworkShared.Services.Diagnose.DumpCollectors
{
	public class AudioDevicesCollector : DumpCollectorBase
	{
		private readonly IFileService _fileService;
		private readonly IAudioDevicesEnumerator _audioDevicesEnumerator;

		public AudioDevicesCollector(
			ILoggerService loggerService,
			IFileService fileService,
			IAudioDevicesEnumerator audioDevicesEnumerator)
			: base(loggerService)
		{
			_fileService = fileService;
			_audioDevicesEnumerator = audioDevicesEnumerator;
		}

		public override string Name => "Audio devices list";

		protected override Task collectDumpsAsync(string dumpsTemporaryPath)
		{
			// Enumeration runs on the thread pool and the caller gets the Task, so any exception
			// thrown here surfaces through that Task.
			return Task.Run(() =>
			{
				List<string> textLines = new List<string>();
				addDefaultDevicesText(textLines, DataFlow.Capture);
				addDefaultDevicesText(textLines, DataFlow.Render);
				addDevicesText(textLines);

				// Lines are written only after every section is built, so an exception while
				// enumerating writes nothing.
				_fileService.AppendAllLines(Path.Combine(dumpsTemporaryPath, "Audio_devices.txt"), textLines);
			});
		}

		private void addDefaultDevicesText(List<string> textLines, DataFlow dataFlow)
		{
			textLines.Add($"---------Default {dataFlow} devices:---------");
			var defaultDevices = _audioDevicesEnumerator.GetDefaultDevices(dataFlow);
			foreach (var device in defaultDevices)
			{
				// Default entries also record the role the device is default for, which the full
				// listing below leaves out.
				textLines.Add($"Name: {device.AudioDevice.FriendlyName} | Guid: {device.AudioDevice.Guid} | DataFlow: {device.AudioDevice.DataFlow} | State: {device.AudioDevice.DeviceState} | Role: {device.Role}");
			}
		}

		private void addDevicesText(List<string> textLines)
		{
			textLines.Add($"-----------------Devices:-----------------");
			var devices = _audioDevicesEnumerator.GetAudioDevices(DataFlow.All, DeviceState.All);
			foreach (var device in devices)
			{
				textLines.Add($"Name: {device.FriendlyName} | Guid: {device.Guid} | DataFlow: {device.DataFlow} | State: {device.DeviceState}");
			}
		}
	}
}
