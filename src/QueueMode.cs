// Animation.PlayQueued 의 대기 방식
public enum QueueMode
{
	PlayNow,
}
