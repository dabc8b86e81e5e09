/*
 * Formatting helpers for request fields and for display, plus a mapping from the server's table
 * state to a game progress step.
 */
using System;
using System.Globalization;

namespace Baccarat.Support
{
	public static class Helper
	{
		// 요청일시 (서버 형식 yyyyMMddHHmmss)
		public static string NowDate()
		{
			return DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}

		// 요청처리코드 뒤에 붙는 일련번호
		public static string ToCodeNumber(int number)
		{
			// Pads to at least four digits without cutting: 7 gives 0007, and 12345 stays 12345.
			return number.ToString("D4", CultureInfo.InvariantCulture);
		}

		// 1234567 -> "1,234,567"
		public static string ToComma(long number)
		{
			return number.ToString("#,##0", CultureInfo.InvariantCulture);
		}

		// 서버의 테이블 상태(gameState) -> 게임 진행 단계
		public static GameProgressType GetGameProgressType(this string gameState)
		{
			// A null or unlisted state matches no case and falls to the default branch, so it
			// counts as cards in progress.
			switch (gameState)
			{
				case "READY":
				case "CREATED":
				case "START":
				case "END":
					return GameProgressType.GameStart;
				case "CREATE_SHOE":
					return GameProgressType.Shuffle;
				case "BET_START":
					return GameProgressType.Betting;
				case "MAINTENANCE":
					return GameProgressType.None;
				default:
					return GameProgressType.BettingComplete;	// 카드 진행 중
			}
		}
	}
}
