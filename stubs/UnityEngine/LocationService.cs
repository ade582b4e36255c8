// Stand-in for the Unity engine's LocationService (Input.location), LocationServiceStatus and LocationInfo: the headless device's location service is on; started, it runs at once and stands at latitude 0, longitude 0.
namespace UnityEngine
{
    public enum LocationServiceStatus
    {
        Stopped,
        Initializing,
        Running,
        Failed,
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
        public float altitude { get; internal set; }
        public float horizontalAccuracy { get; internal set; }
        public float verticalAccuracy { get; internal set; }
        public double timestamp { get; internal set; }
    }

    public class LocationService
    {
        public bool isEnabledByUser
        {
            get { return true; }
        }

        public LocationServiceStatus status { get; private set; }

        public LocationInfo lastData { get; private set; }

        public void Start()
        {
            status = LocationServiceStatus.Running;
            lastData = new LocationInfo { timestamp = Time.realtimeSinceStartup };
        }

        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            Start();
        }

        public void Stop()
        {
            status = LocationServiceStatus.Stopped;
        }
    }
}
