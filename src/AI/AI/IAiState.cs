// Missing from the first commit: the interface of the Reward-mode AI states (AiState).
namespace AI
{
    public interface IAiState
    {
    }
}
