// Stand-in for the ad service: shows no ad, prints and counts each request.
public static class AdService {
    public static int Requests;

    public static void Show() {
        Requests++;
        System.Console.WriteLine("[ad] show");
    }
}
