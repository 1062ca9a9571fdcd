DELIMITER //

CREATE OR REPLACE PROCEDURE udspQuizLoginSelect(IN p_mobileno VARCHAR(20), IN p_password VARCHAR(200),
    IN p_token VARCHAR(1000))
BEGIN
    UPDATE QuizUser SET token = p_token
    WHERE mobileno = p_mobileno AND Password = p_password AND p_token IS NOT NULL;
    SELECT id, emailid, mobileno, username, ProfilePic, state, devicetype, token, isActive, isAdmin
    FROM QuizUser
    WHERE mobileno = p_mobileno AND Password = p_password
    ORDER BY id;
END //

CREATE OR REPLACE PROCEDURE GetDashBoardCount()
BEGIN
    DECLARE v_UserCount INT;
    DECLARE v_SubjectCategoryCount INT;
    SELECT COUNT(*) INTO v_UserCount FROM QuizUser WHERE isActive = 1;
    SELECT COUNT(*) INTO v_SubjectCategoryCount FROM QuizLibCategory;
    SELECT v_UserCount AS UserCount;
    SELECT v_SubjectCategoryCount AS SubjectCategoryCount;
END //

CREATE OR REPLACE PROCEDURE QuizUsers()
BEGIN
    SELECT id, emailid, mobileno, Password, username, ProfilePic, state, token, devicetype, isActive, isAdmin
    FROM QuizUser
    ORDER BY id;
END //

CREATE OR REPLACE PROCEDURE UpdateUserById(IN p_id INT, IN p_isActive INT)
BEGIN
    UPDATE QuizUser SET isActive = p_isActive WHERE id = p_id;
END //

DELIMITER ;
