/*
 * The program's shared windows: the content management window, made again once closed.
 */
using Ixdario.Booster;

namespace Ixdario.Services
{
	public class ServicesManager
	{
		private static readonly ServicesManager instance = new ServicesManager();
		private ManagementContentForm managementContentForm;

		public static ServicesManager Instance
		{
			get { return instance; }
		}

		public ManagementContentForm ManagementContentForm
		{
			get
			{
				if (managementContentForm == null || managementContentForm.IsDisposed)
					managementContentForm = new ManagementContentForm();
				return managementContentForm;
			}
		}
	}
}
