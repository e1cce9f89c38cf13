// Stand-in for the messaging library's namespace, written for this project: the game imports it
// and uses nothing from it.
namespace com.ootii.Messages {
	class Placeholder {
	}
}
