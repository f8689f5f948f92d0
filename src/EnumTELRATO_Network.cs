using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// PK_SND_MAX is 8, the number of send kinds above it, as long as the members stay 0-based and
    /// it stays last.
    /// </summary>
    public enum ESENDPACKET
    {
        PK_SND_ENTRY = 0,
        PK_SND_LOGIN,
        PK_SND_CREATE_ACCOUNT,
        PK_SND_REMOVE_ACCOUNT,
        PK_SND_SAVE_DATA,
        PK_SND_GET_DATA,
        PK_SND_SET_DEFENDER,
        PK_SND_MATCH_DEFENDER,

        PK_SND_MAX,
    }

    /// <summary>
    /// PACKET_COMMAND_END likewise equals 8, the number of commands declared before it.
    /// </summary>
    public enum EPACKET
    {
        PK_CMD_ENTRY = 0,
        PK_CMD_LOGIN,
        PK_CMD_CREATE_ACCOUNT,
        PK_CMD_REMOVE_ACCOUNT,
        PK_CMD_SAVEDATA,
        PK_CMD_LOADDATA,
        PK_CMD_SET_DEFENDER,
        PK_COM_MATCH_DEFENDER,

        PACKET_COMMAND_END,
    }

    public enum ELoadDataType
    {
        User,
        Weapon,
        Unit,
        Mission,
        Module,
    }

    enum PlatformCurrencyType
    {
        MiddleCash = 1,
        Gold       = 2,
        Equipment  = 3,
        EventCash  = 4,
    }

    enum platform_type
    {
        ID_NONE          = 0, //!< no platform. test용이다.
        ID_DEV           = 1, //!< TELRATO 개발사가 사용하는 platform id
        ID_WELMEZA       = 2, //!< 퍼블리셔에서 사용하는 platform id
    };

    enum item_info
    {
        // item code 는 100001001 와 같은 구조다.
        // 맨 앞에는 item type 이며 그 다음는 item 구분자이다.
        // 패킷으로 item_code 를 전송할 때는 맨앞에 0을 넣어서 10글자로 만들어서 전송한다.
        ID_ITEM_CODE_LENGTH  = 9,
    };

    /// <summary>
    /// Every value is explicit, so reordering members keeps the numbers. The gaps between groups
    /// (4–9, 25–50, 53–299, 303–1000, 1007–8999) have no names, and casting such a value yields an
    /// unnamed result. P_OK is 0, the default.
    /// </summary>
    enum pcode
	{
        P_OK = 0,
        P_FAIL = 1,
        P_GOLD_PROCESS_ERROR = 2,
        P_DOLLAR_PROCESS_ERROR = 3,
        // 공통 오류
        P_INTERNAL_ERROR = 10, // 내부 모듈, 함수 등의 오류    
        P_INVALID_CONTENT_ERROR = 11, // 유효하지 않는 내용에 대한 오류
        P_INVALID_ARGUMENT_ERROR = 12, // 잘못 된 인자에 대한 오류
        P_INVALID_TYPE_ERROR = 13, // 유효하지 않는 타입에 대한 오류
        P_INVALID_SIZE_ERROR = 14, // 잘못된 크기에 대한 오류
        P_INVALID_STATUS_ERROR = 15, // 잘못된 상태에 대한 오류
        P_NO_PERMISSION = 16, // 권한이 없음
        P_NO_CHANGES_DATA = 17, // 변경된 내용이 없음        
        P_SIZE_LIMIT_ERROR = 18,        
        P_LEVEL_LIMIT_ERROR = 19,
        P_TIME_LIMIT_ERROR = 20,
        P_TIMEOUT_ERROR = 21, // 시간 초과에 대한 오류
        P_SESSION_DOES_NOT_EXIST = 22, // 세션이 없음
        P_ID_DOES_NOT_EXIST = 23, // 아이디 또는 계정이 없음
        P_INVALID_TOKEN = 24, // 토큰이 유효하지 않음

        // W2P_SetUserCash IP Validation 오류
        P_LOW_GOLD_ERROR = 51, // 잔액 부족
        P_LOW_DOLLAR_ERROR = 52, // 잔액 부족

        //W2P_SetShopItemPurchasing IP Validation 오류
        P_PLATFORM_DOES_NOT_FOUND_PAYINFO = 300,	// PAYINFO 없음
        P_PLATFORM_FAILED_SETLOG = 301,				// 플랫폼 Validation Log 저장 실패
        P_PLATFORM_PAYMENT_KEY_DUPLICATED = 302,	// 중복된 요청 payment_key 확인

        // 계정 오류에 대한 영역입니다.
        // 1001~3000
        P_INVALID_PLATFORM_TYPE = 1001, // 유효하지 않는 platform type
        P_ACCOUNT_DOES_NOT_EXIST = 1002, // 계정이 없음
        P_OVERLAP_ID = 1003, // 중복된 아이디가 있음
        P_OVERLAP_NICK = 1004, // 중복된 닉네임이 있음        
        P_ACCOUNT_WITHDRAWAL = 1005, // 탈퇴된 계정
        P_MONGO_DB_HAS_NOT_AFFECTED_ERROR = 1006, // 몽고디비 해당 레코드 없음, 최초 데이터 인입 실패 및 삭제된 경우
        P_BASE_TABLE_ERROR = 9000,		
        P_MYSQL_DB_ERROR = 9001, // 마이에스큐엘
        P_MONGO_DB_ERROR = 9002, // 몽고디비
        P_REDIS_DB_ERROR = 9003, // 레디스
        P_DB_LIMIT_ERROR = 9004, // DB Limit

        // 퍼블리셔 오류
        P_WELMEZA_ERROR = 10000, // 퍼블리셔 오류
        P_WELMEZA_ACCOUNT_VALIDATE_ERROR = 10001,
        P_WELMEZA_PROMOTION_ERROR = 10002, // 퍼블리셔 사전예약 API 오류
    };
}
