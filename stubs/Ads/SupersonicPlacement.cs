// Stand-in for the ad network's placement info, written for this project: the type only.
public class SupersonicPlacement {
}
