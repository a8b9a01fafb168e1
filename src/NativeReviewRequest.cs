/// <summary>
/// Static wrapper that passes a review request to Services.StoreReview.
/// </summary>
public class NativeReviewRequest {
    public static void RequestReview() { Services.StoreReview.Request(); }
}
