using System.Collections;


namespace RalveZa
{
	/**
	 * <summary>Service for updating bundles and passing info about how many bundles are downloaded.</summary>
	 */
	public interface IBundleUpdaterService
	{
		/// <summary>
		/// Reports progress of background bundle downloads.
		/// </summary>
		bool isCurrentlyDownloading { get; }
		bool isUpdateComplete { get; }
		/// <summary>
		/// The highest download priority level that is currently available.
		/// </summary>
		uint availablePriorityLevel { get; }
		
		void Init();
		void ResumeBackgroundDownloads();
		void PauseBackgroundDownloads();
		/// <summary>
		/// Yields until downloads have reached the target priority level.
		/// </summary>
		IEnumerator WaitForPriorityLevelCoroutine(uint downloadPriorityLevelTarget);
	}
}
